using UnityEngine;

/// <summary>
/// The sound component in an enemy's hierarchy: it points at the SoundFXManager holding the
/// enemy's hurt, knock-down and death cries. soundFxManager may be left empty.
/// </summary>
public class AbstractAudio : MonoBehaviour
{
    public SoundFXManager soundFxManager;
}
