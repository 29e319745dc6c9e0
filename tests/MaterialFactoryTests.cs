/*
 * Checks that MaterialFactory caches one material per registered shader, throws ArgumentException
 * for an unknown shader, and after Dispose and one frame its materials compare equal to null and a
 * new one is made.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MaterialFactoryTests
{
    [Fact]
    public void OneMaterialPerShaderAnErrorForAnUnknownOneAndDisposeDestroysThem()
    {
        PlayerLoop.Reset();
        Shader.registered.Add("Hidden/Blur");
        var factory = new MaterialFactory();
        Material blur = factory.Get("Hidden/Blur");
        Assert.Same(blur, factory.Get("Hidden/Blur"));
        Assert.Equal("PostFX - Blur", blur.name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Unknown"));
        factory.Dispose();
        PlayerLoop.Frame(1 / 60f);
        Assert.True(blur == null);
        Assert.NotSame(blur, factory.Get("Hidden/Blur"));
    }
}
