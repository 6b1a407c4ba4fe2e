using UnityEngine;
using Xunit;
using static SceneParts;

public class AnimatedTreeTests : EngineTest
{
    // Player 1 as the hero's prefab holds it: the wrapper (body) with its named triggers, and the
    // "animator" child with the PlayableChar, whose kick state turns the kick trigger on.
    // The PlayableChar is disabled: its Update needs the level's CameraMoves, which a tree does not.
    static Animator LayOutPlayer1()
    {
        GameObject wrapper = new GameObject("player1_wrapper");
        wrapper.SetActive(false);
        wrapper.AddComponent<Rigidbody2D>();
        Box(wrapper, Vector2.zero, new Vector2(0.5f, 0.2f), false);
        new GameObject("shadow").AddComponent<SpriteRenderer>().transform.parent = wrapper.transform;
        Box(wrapper, "smallGroundTrigger", Vector2.zero, new Vector2(0.4f, 0.1f));
        Box(wrapper, "fullGroundTrigger", Vector2.zero, new Vector2(0.6f, 0.2f));
        Box(wrapper, "smallBodyTrigger", new Vector2(0f, 1f), new Vector2(0.3f, 1f));
        Box(wrapper, "kickTrigger", new Vector2(0.8f, 1f), new Vector2(0.6f, 0.4f), false);
        Box(wrapper, "punchTrigger", new Vector2(0.6f, 1.3f), new Vector2(0.4f, 0.3f), false);
        Box(wrapper, "groundTrigger", Vector2.zero, new Vector2(1f, 0.2f));
        GameObject body = New("animator", wrapper.transform);
        Animator animator = body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        Box(body, new Vector2(0f, 1f), new Vector2(0.5f, 1.5f), true);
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
        Box(tree, new Vector2(0f, 1f), new Vector2(1f, 2f), true);
        Box(New("groundTrigger", tree.transform), Vector2.zero, new Vector2(2f, 0.2f), true);   // where it is made, at the world's origin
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
        MainCamera();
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
