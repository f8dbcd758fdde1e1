/*
 * Opens the Benchmark03 scene and checks the twelve labels it spawns. Left as it is, the scene
 * gives centred yellow TextMeshPro labels reading "@" at size 96, each at x 0 with a Renderer.
 * With SpawnType set to 1, it gives TextMesh labels in the scene's font, and each renderer's
 * shared material is the font's material.
 */
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BenchmarkTests
{
    [Fact]
    public void BenchmarkSpawnsCentredYellowTextMeshProLabels()
    {
        Game.Open("Benchmark03");

        var labels = Object.FindObjectsOfType<TextMeshPro>();
        Assert.Equal(12, labels.Length);
        Assert.All(labels, label =>
        {
            Assert.Equal(("@", 96f, TextAlignmentOptions.Center), (label.text, label.fontSize, label.alignment));
            Assert.Equal(new Color(1, 1, 0), label.color);
            Assert.Equal(0, label.transform.position.x);
            Assert.NotNull(label.GetComponent<Renderer>());
        });
    }

    [Fact]
    public void BenchmarkSpawnsTextMeshesWithTheFontsMaterialForOtherSpawnTypes()
    {
        // The lambda runs once the scene is built and before its Start, so the spawner already
        // sees the changed type.
        Game.Open("Benchmark03", () => Object.FindObjectOfType<Benchmark03>().SpawnType = 1);
        var font = Object.FindObjectOfType<Benchmark03>().TheFont;

        var labels = Object.FindObjectsOfType<TextMesh>();
        Assert.Equal(12, labels.Length);
        Assert.Empty(Object.FindObjectsOfType<TextMeshPro>());
        Assert.All(labels, label =>
        {
            Assert.Equal(("@", 96, TextAnchor.MiddleCenter, font), (label.text, label.fontSize, label.anchor, label.font));
            Assert.Same(font.material, label.GetComponent<Renderer>().sharedMaterial);
        });
    }
}
