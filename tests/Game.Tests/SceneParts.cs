using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The generic pieces the test scenes are laid out and played with: objects and children, trigger
// boxes, prefabs, characters' bodies, the globals and the main camera, key and pad presses, frames
// until a condition holds; and the stand-ins for the engine assets a test plays (Transitions, Clip).
public static class SceneParts
{
    // An object, under parent if given: like any object made in the engine, it stays where it is
    // made (the world's origin) whatever its parent's place.
    public static GameObject New(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    // A UI object (RectTransform) holding a T.
    public static GameObject Ui<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = New(name, parent);
        go.AddComponent<RectTransform>();
        if (go.GetComponent<T>() == null) go.AddComponent<T>();
        return go;
    }

    // A child at its parent's origin.
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    // A trigger box child (at its parent's origin), on or off, tagged if a tag is given.
    public static BoxCollider2D Box(GameObject parent, string name, Vector2 offset, Vector2 size, bool enabled = true, string tag = null)
    {
        GameObject go = Child(parent, name);
        if (tag != null) go.tag = tag;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = offset;
        box.size = size;
        box.isTrigger = true;
        box.enabled = enabled;
        return box;
    }

    // A box collider on the object itself.
    public static BoxCollider2D Box(GameObject go, Vector2 offset, Vector2 size, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = offset;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // A prefab the code instantiates: an object kept under an inactive holder, so only copies run.
    public static GameObject Prefab(string name)
    {
        GameObject holder = new GameObject(name + "_prefab");
        holder.SetActive(false);
        return Child(holder, name);
    }

    // The globals of the first scene.
    public static GlobalDataManager Globals() => FirstScene.LayOutGlobals().GetComponent<GlobalDataManager>();

    public static string Line(int n) => GameObject.Find("GlobalDataManager").GetComponent<LangRecords>().GetLine(n);

    // "Main Camera" (tagged, with its Camera), active or not yet.
    public static GameObject MainCamera(bool active = true)
    {
        GameObject cam = New("Main Camera", null, active);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    public static EnemiesToPlayersLinker Linker => Camera.main.GetComponent<EnemiesToPlayersLinker>();

    // The fade as the stages find it: "UI_fade/FadeBG", its Image (a RectTransform's if rect) of the
    // color given, and FadeBG.
    public static Image Fade(Color color, bool rect = false)
    {
        GameObject fade = New("FadeBG", New("UI_fade").transform);
        if (rect) fade.AddComponent<RectTransform>();
        Image image = fade.AddComponent<Image>();
        image.color = color;
        fade.AddComponent<FadeBG>();
        return image;
    }

    // The dialogue box (ShowProgressiveText on "ChatText", its panels and avatars) and the avatar
    // sprites 0 to avatars - 1.
    public static Text Chat(int avatars)
    {
        AvatarSpritesChatbox avatarSprites = New("AvatarsChatbox").AddComponent<AvatarSpritesChatbox>();
        avatarSprites.sprites = new Sprite[avatars];
        for (int i = 0; i < avatars; i++) avatarSprites.sprites[i] = new Sprite();
        GameObject chat = Ui<Text>("ChatText");
        chat.AddComponent<TextShake>();
        chat.AddComponent<ShowProgressiveText>();
        New("TextPanel").AddComponent<Image>();
        New("TextPanelShadow").AddComponent<Image>();
        Ui<Image>("ChatAvatarLeft");
        Ui<Image>("ChatAvatarRight");
        return chat.GetComponent<Text>();
    }

    // The children of a character's wrapper that Character finds, in this order.
    public static readonly string[] Parts = { "shadow", "smallGroundTrigger", "fullGroundTrigger", "smallBodyTrigger", "kickTrigger", "punchTrigger", "groundTrigger" };

    // The parts with nothing set: "shadow" (a sprite) and the triggers (a default box each).
    public static void BareParts(GameObject wrapper)
    {
        New(Parts[0], wrapper.transform).AddComponent<SpriteRenderer>();
        for (int i = 1; i < Parts.Length; i++) New(Parts[i], wrapper.transform).AddComponent<BoxCollider2D>();
    }

    // A part of a body (Parts' order), found before the prefab is active.
    public static BoxCollider2D Part(GameObject wrapper, string name) =>
        wrapper.transform.GetChild(Array.IndexOf(Parts, name)).GetComponent<BoxCollider2D>();

    // A fighting character's body, built inactive at the origin: the wrapper (Rigidbody2D, feet
    // BoxCollider2D), the Parts ("smallBodyTrigger" bodyWidth wide; "kickTrigger" and "punchTrigger"
    // of the attack size, off, tagged hitTag, on the side the art faces: 1 right, -1 left;
    // "groundTrigger", the depth lane, lane wide), and the "animator" child (Animator,
    // SpriteRenderer, Rigidbody2D, a hurt box hurtWidth wide).
    public static GameObject Body(string name, int layer, string hitTag, float facing, out GameObject animator, float bodyWidth, Vector2 attack, float lane, float hurtWidth)
    {
        GameObject wrapper = new GameObject(name) { layer = layer };
        wrapper.SetActive(false);
        wrapper.AddComponent<Rigidbody2D>();
        wrapper.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.1f);
        Child(wrapper, "shadow").AddComponent<SpriteRenderer>();
        Box(wrapper, "smallGroundTrigger", Vector2.zero, new Vector2(0.3f, 0.05f));
        Box(wrapper, "fullGroundTrigger", Vector2.zero, new Vector2(0.4f, 0.1f));
        Box(wrapper, "smallBodyTrigger", new Vector2(0f, 0.6f), new Vector2(bodyWidth, 0.8f));
        Box(wrapper, "kickTrigger", new Vector2(0.45f * facing, 0.5f), attack, false, hitTag);
        Box(wrapper, "punchTrigger", new Vector2(0.45f * facing, 0.9f), attack, false, hitTag);
        Box(wrapper, "groundTrigger", Vector2.zero, new Vector2(lane, 0.1f));
        animator = Child(wrapper, "animator");
        animator.AddComponent<Animator>();
        animator.AddComponent<SpriteRenderer>();
        animator.AddComponent<Rigidbody2D>();
        BoxCollider2D hurt = animator.AddComponent<BoxCollider2D>();
        hurt.offset = new Vector2(0f, 0.6f);
        hurt.size = new Vector2(hurtWidth, 1.2f);
        hurt.isTrigger = true;
        return wrapper;
    }

    // The behaviours attached to a state of an animator controller.
    public static void State(Animator animator, string name, params StateMachineBehaviour[] behaviours)
    {
        foreach (StateMachineBehaviour behaviour in behaviours) animator.AddStateBehaviour(name, behaviour);
    }

    // A key down for a frame, then up for framesAfter frames.
    public static void Press(KeyCode key, int framesAfter = 1)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Frame();
        EngineHost.SetKey(key, false);
        for (int i = 0; i < framesAfter; i++) EngineHost.Frame();
    }

    // A control of a pad down for a frame, then up for framesAfter frames.
    public static void PressPad(string control, int framesAfter = 1, int pad = 0)
    {
        EngineHost.SetPadControl(pad, control, 1f);
        EngineHost.Frame();
        EngineHost.SetPadControl(pad, control, 0f);
        for (int i = 0; i < framesAfter; i++) EngineHost.Frame();
    }

    // Frames until the condition holds (at most the given seconds).
    public static bool RunUntil(Func<bool> condition, float seconds = 20f)
    {
        for (int i = 0; i < seconds * 60f; i++)
        {
            if (condition()) return true;
            EngineHost.Frame();
        }
        return condition();
    }
}

// The part of an animator controller (an engine asset) that a test plays: the game's behaviours
// attached to states, and transitions on the parameters the code sets, taken at each frame's start.
public sealed class Transitions
{
    readonly Animator animator;
    readonly List<(string from, string to, Func<Animator, bool> when)> rules = new List<(string, string, Func<Animator, bool>)>();

    public Transitions(Animator animator, string entry)
    {
        this.animator = animator;
        animator.Play(entry);
        EngineHost.BeforeUpdate += Step;
    }

    public Transitions State(string name, params StateMachineBehaviour[] behaviours)
    {
        SceneParts.State(animator, name, behaviours);
        return this;
    }

    // from null: from any state but to. The first rule that holds is taken.
    public Transitions On(string from, string to, Func<Animator, bool> when)
    {
        rules.Add((from, to, when));
        return this;
    }

    // Taken before the rules given so far.
    public Transitions OnFirst(string from, string to, Func<Animator, bool> when)
    {
        rules.Insert(0, (from, to, when));
        return this;
    }

    public static float Time(Animator animator) => animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

    public static bool In(Animator animator, string state) => animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    void Step()
    {
        if (!animator) return;
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        foreach ((string from, string to, Func<Animator, bool> when) in rules)
            if ((from == null ? !state.IsName(to) : state.IsName(from)) && when(animator))
            {
                animator.Play(to, 0, 0f);
                return;
            }
    }
}

// What an animation clip keys while its state plays (clips are assets): actions on entering the
// state, on leaving it, and at each of its updates.
public sealed class Clip : StateMachineBehaviour
{
    readonly Action<Animator> enter, exit, update;

    public Clip(Action<Animator> enter, Action<Animator> exit = null, Action<Animator> update = null)
    {
        this.enter = enter;
        this.exit = exit;
        this.update = update;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => enter?.Invoke(animator);
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => update?.Invoke(animator);
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => exit?.Invoke(animator);
}
