using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(keys);
    }

    [Fact]
    public void SpriteAnimationStepsEveryIntervalHoldsOrWraps()
    {
        Engine.Clear();
        var go = new GameObject("anim");
        var rend = go.AddComponent<SpriteRenderer>();
        var anim = go.AddComponent<testAnimationPngs>();
        anim.sprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "s" + i }).ToArray();
        anim.changeInterval = 0.1f;
        Run(10);
        Assert.Null(rend.sprite);
        anim.Trigger();
        Run(2);
        Assert.Equal("s0", rend.sprite.name);
        Run(5);
        Assert.Equal("s1", rend.sprite.name);
        Run(5);
        Assert.Equal("s2", rend.sprite.name);
        Run(5);
        Assert.Equal("s2", rend.sprite.name);
        anim.looping = true;
        Run(1);
        Assert.Equal("s0", rend.sprite.name);
    }
}
