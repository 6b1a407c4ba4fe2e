using UnityEngine;
using Xunit;

public class AnimatedTreeTests : EngineTest
{
    static BoxCollider2D Box(GameObject parent, string name, Vector2 offset, Vector2 size, bool trigger = true)
    {
        GameObject go = name == null ? parent : new GameObject(name);
        if (go != parent)
        {
            go.transform.parent = parent.transform;
        }
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = offset;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // Player 1 as the hero's prefab holds it: the wrapper (body) with its named triggers, and the
    // "animator" child with the PlayableChar, whose kick state turns the kick trigger on.
    // The PlayableChar is disabled: its Update needs the level's CameraMoves, which a tree does not.
    static Animator LayOutPlayer1()
    {
        GameObject wrapper = new GameObject("player1_wrapper");
        wrapper.SetActive(false);
        wrapper.AddComponent<Rigidbody2D>();
        Box(wrapper, null, Vector2.zero, new Vector2(0.5f, 0.2f), false);
        new GameObject("shadow").AddComponent<SpriteRenderer>().transform.parent = wrapper.transform;
        Box(wrapper, "smallGroundTrigger", Vector2.zero, new Vector2(0.4f, 0.1f));
        Box(wrapper, "fullGroundTrigger", Vector2.zero, new Vector2(0.6f, 0.2f));
        Box(wrapper, "smallBodyTrigger", new Vector2(0f, 1f), new Vector2(0.3f, 1f));
        Box(wrapper, "kickTrigger", new Vector2(0.8f, 1f), new Vector2(0.6f, 0.4f)).enabled = false;
        Box(wrapper, "punchTrigger", new Vector2(0.6f, 1.3f), new Vector2(0.4f, 0.3f)).enabled = false;
        Box(wrapper, "groundTrigger", Vector2.zero, new Vector2(1f, 0.2f));
        GameObject body = new GameObject("animator");
        body.transform.parent = wrapper.transform;
        Animator animator = body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        Box(body, null, new Vector2(0f, 1f), new Vector2(0.5f, 1.5f));
        body.AddComponent<PlayableChar>().enabled = false;
        animator.AddStateBehaviour("Kick", new KickActive());
        wrapper.SetActive(true);
        return animator;
    }

    // A tree of stage 5-1: its trigger on the trunk, its ground trigger on child 0.
    static AnimatedTree LayOutTree()
    {
        GameObject tree = new GameObject("animatedTree");
        tree.SetActive(false);
        tree.transform.position = new Vector3(1.2f, 0f, 0f);
        Box(tree, null, new Vector2(0f, 1f), new Vector2(1f, 2f));
        Box(tree, "groundTrigger", Vector2.zero, new Vector2(2f, 0.2f));
        tree.AddComponent<Animator>();
        AnimatedTree animatedTree = tree.AddComponent<AnimatedTree>();
        tree.SetActive(true);
        return animatedTree;
    }

    static void Kick(Animator player)
    {
        player.Play("Kick");
        Run(0.1f);
        player.Play("Idle");
        Run(0.1f);
    }

    [Fact]
    public void EachKickInTheTreesLaneTakesOneLifeAndTheTreeFallsAtZero()
    {
        FirstScene.LayOutGlobals();
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Animator player = LayOutPlayer1();
        AnimatedTree tree = LayOutTree();
        Animator treeAnimator = tree.GetComponent<Animator>();
        Run(0.1f);
        Assert.Equal(3, tree.Life);

        Kick(player);
        Kick(player);
        Assert.Equal(1, tree.Life);
        Assert.False(treeAnimator.GetBool("fall"));
        Kick(player);
        Assert.Equal(0, tree.Life);
        Assert.True(treeAnimator.GetBool("fall"));
        Kick(player);
        Assert.Equal(-1, tree.Life);

        // Behind the tree: the kick reaches the trunk, but the ground triggers do not meet.
        player.transform.parent.position = new Vector3(0f, 0.6f, 0f);
        Kick(player);
        Assert.Equal(-1, tree.Life);
        Assert.Empty(EngineHost.Exceptions);
    }
}
