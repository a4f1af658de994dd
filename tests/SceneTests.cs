/*
 * Runs ForEnery and IzLightParamsBridge through PlayerLoop frames and checks what they leave on
 * materials and shader globals. ForEnery gives each renderer its own copy of a shared material,
 * with a _FlickerStart value in 0 to 2π. IzLightParamsBridge copies a Light's settings into global
 * shader values, then disables the light and zeroes its culling mask. AddLight resets the loop and
 * builds one configured light before each case.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void ForEneryGivesEachRendererItsOwnPhase()
    {
        // The loop keeps objects in static state, so it is reset before this test builds its own.
        PlayerLoop.Reset();
        var shared = new Material();
        var first = new GameObject("a").AddComponent<Renderer>();
        var second = new GameObject("b").AddComponent<Renderer>();
        first.sharedMaterial = second.sharedMaterial = shared;
        first.gameObject.AddComponent<ForEnery>();
        second.gameObject.AddComponent<ForEnery>();
        // A ForEnery with no Renderer must not stop the frame from running.
        new GameObject("empty").AddComponent<ForEnery>();
        PlayerLoop.RunFrame();
        Assert.NotSame(shared, first.sharedMaterial);
        Assert.NotSame(shared, second.sharedMaterial);
        Assert.NotSame(first.sharedMaterial, second.sharedMaterial);
        // The original shared material keeps 0, so phases are written only to the copies.
        Assert.Equal(0f, shared.GetFloat("_FlickerStart"));
        foreach (var renderer in new[] { first, second })
            Assert.InRange(renderer.sharedMaterial.GetFloat("_FlickerStart"), 0f, Mathf.PI * 2f);
    }

    /// <summary>
    /// Builds a light at (1, 2, 3) facing down, red, with intensity 0.75, range 5 and spot angle
    /// 40, attaches the bridge and runs one frame so the bridge can publish it.
    /// </summary>
    static Light AddLight(LightType type, bool refresh)
    {
        PlayerLoop.Reset();
        var go = new GameObject("light");
        go.transform.position = new Vector3(1, 2, 3);
        go.transform.forward = new Vector3(0, -1, 0);
        var light = go.AddComponent<Light>();
        light.type = type;
        light.intensity = 0.75f;
        light.color = new Color(1, 0, 0);
        light.range = 5;
        light.spotAngle = 40;
        go.AddComponent<IzLightParamsBridge>()._RefreshParamsAlways = refresh;
        PlayerLoop.RunFrame();
        return light;
    }

    [Fact]
    public void IzLightParamsBridgeSendsTheLightToShaderGlobals()
    {
        var light = AddLight(LightType.Directional, false);
        Assert.False(light.enabled);
        Assert.Equal(0, light.cullingMask);
        // The light's intensity of 0.75 arrives in the global as 1.5, twice its value.
        Assert.Equal(1.5f, Shader.GetGlobalFloat("G_LightIntensity"));
        Assert.Equal(new Color(1, 0, 0), Shader.GetGlobalColor("G_LightColor"));
        // Facing (0, -1, 0) gives an inverse light direction of (0, 1, 0).
        Assert.Equal(new Vector3(0, 1, 0), Shader.GetGlobalVector("G_InvLightDir"));
        Assert.Equal(default, Shader.GetGlobalVector("G_LightPos"));

        AddLight(LightType.Point, false);
        Assert.Equal(new Vector3(1, 2, 3), Shader.GetGlobalVector("G_LightPos"));
        Assert.Equal(5f, Shader.GetGlobalFloat("G_LightRange"));
        Assert.Equal(default, Shader.GetGlobalVector("G_InvLightDir"));

        AddLight(LightType.Spot, false);
        Assert.Equal(new Vector3(0, 1, 0), Shader.GetGlobalVector("G_InvLightDir"));
        Assert.Equal(new Vector3(1, 2, 3), Shader.GetGlobalVector("G_LightPos"));
        Assert.Equal(5f, Shader.GetGlobalFloat("G_LightRange"));
        Assert.Equal(40f, Shader.GetGlobalFloat("G_LightSpotAngle"));

        // With refresh off, the range change to 8 after the first frame is not sent and the global
        // stays 5. With refresh on, the next frame sends 8.
        foreach (var refresh in new[] { false, true })
        {
            light = AddLight(LightType.Point, refresh);
            light.range = 8;
            PlayerLoop.RunFrame();
            Assert.Equal(refresh ? 8f : 5f, Shader.GetGlobalFloat("G_LightRange"));
        }
    }
}
