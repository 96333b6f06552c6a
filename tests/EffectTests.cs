/*
 * Checks several effect scripts after one second of frames, the image effects' material values
 * after one render, and the circle that Drawer.LogCircle lays out.
 */
using System;
using DevilDash.Helper;
using UnitySampleAssets.ImageEffects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DevilDash.Tests
{
    public class EffectTests : EngineTest
    {
        [Fact]
        public void EffectsFadeSwingSortDistortAndDrawACircle()
        {
            Text text = Make<Text>("Money", t => t.gameObject.AddComponent<ColorOvertime>().TargetColor = Color.black);
            SwingTransform swing = Make<SwingTransform>("Swing");
            ParticleSystem particles = Make<ParticleSortingLayer>("Sparks").gameObject.AddComponent<ParticleSystem>();
            ParticleSystem chosen = Make<SetParticleSortingLayer>("Smoke", s => s.sortingLayerName = "Front").gameObject.AddComponent<ParticleSystem>();
            Run(1);

            // The text starts at Graphic's default white and moves toward black; after 1 s its red
            // is 0.5.
            Assert.Equal(0.5, text.color.r, 3);
            Assert.Equal(Math.Sin(1), swing.transform.position.y, 3);
            Assert.Equal(("Partical", 2), (particles.renderer.sortingLayerName, particles.renderer.sortingOrder));
            Assert.Equal("Front", chosen.renderer.sortingLayerName);

            EngineHost.Render(Make<Camera>("Twirl", c => c.gameObject.AddComponent<TwirlEffect>()));
            // The vectors are compared as strings, and Vector4.ToString rounds each part to one
            // decimal.
            Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f).ToString(), Graphics.LastBlitMaterial.GetVector("_CenterRadius").ToString());
            EngineHost.Render(Make<Camera>("Vortex", c => c.gameObject.AddComponent<VortexEffect>()));
            Assert.Equal((0.4f, 50f), (Graphics.LastBlitMaterial.GetVector("_CenterRadius").z, Graphics.LastBlitMaterial.GetFloat("_Angle")));

            LineRenderer circle = Drawer.LogCircle(new Vector3(2, 1), 3).GetComponent<LineRenderer>();
            Assert.Equal(64, circle.Positions.Length);
            Assert.All(circle.Positions, p => Assert.Equal(3, Vector3.Distance(p, new Vector3(2, 1)), 3));
        }
    }
}
