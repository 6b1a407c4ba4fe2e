using UnityEngine;

//Script qui gère les caméras dans les menu, à la fin des niveaux etc...
public class CameraEffects : MonoBehaviour
{
    float shakeAmt;
    float defaultCameraY;
    [HideInInspector]
    public bool shaking;
    

    //Effet caméra qui tremble
    public void CameraShake(float shakeMagnitude = 0.01f, float shakeDuration = 0.8f)
    {
        // A call made while a shake is already running is ignored. It does not extend the shake or
        // change its size.
        if (shaking == false)
        {
            shaking = true;
            shakeAmt = shakeMagnitude;
            InvokeRepeating("CameraShakeUpdate", 0, .01f);
            Invoke("StopShaking", shakeDuration);
            // The resting height is taken after the repeat is scheduled. With zero delay the first
            // move may come before this, so the saved y could already hold one offset.
            defaultCameraY = Camera.main.transform.position.y;
        }        
    }

    //Déplace la caméra verticalement au hasard pendant le tremblement
    void CameraShakeUpdate()
    {
        // Nothing moves during a pause, but the stop timer keeps running, so a pause shortens the
        // visible shake.
        if (EnemiesToPlayersLinker.GamePaused)
            return;
        if (shakeAmt > 0)
        {
            // The offset falls in [-shakeAmt, +shakeAmt] and is added to the current y, so the
            // camera drifts randomly instead of jumping around a fixed point. StopShaking puts it
            // back.
            float quakeAmt = UnityEngine.Random.value * shakeAmt * 2 - shakeAmt;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, quakeAmt +  Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
    }

    //Méthode appelée dans le Invoke pour arrêter le tremblement et remettre la caméra en place
    public void StopShaking()
    {
        shaking = false;
        CancelInvoke("CameraShakeUpdate");
        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, defaultCameraY, Camera.main.transform.position.z);
    }
}
