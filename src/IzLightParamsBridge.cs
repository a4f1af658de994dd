/*
 * Copies the attached Light's intensity, color, direction, position, range and spot angle into
 * global shader variables whose names come from the public string fields. Start disables the Light
 * and sets its culling mask to 0, so its values reach materials only through these globals. Start
 * sends the values once; Update sends them again every frame only while _RefreshParamsAlways is
 * true. Each value is cached in an Org field and sent only when it differs from the cache. The
 * component also runs in edit mode.
 */
using UnityEngine;

/// 将灯光组件的参数转换成Shader变量，方便后续做运行时效果

[ExecuteInEditMode]
class IzLightParamsBridge : MonoBehaviour
{
    protected Light m_kLight;
    protected Transform m_kLightTRS;

    public string _LightInvDir = "G_InvLightDir";
    public string _LightPosition = "G_LightPos";
    public string _LightIntensity = "G_LightIntensity";
    public string _LightColor = "G_LightColor";
    public string _LightRange = "G_LightRange";
    public string _LightSpotAngle = "G_LightSpotAngle";
    public bool _RefreshParamsAlways = false;

    /// <summary>
    /// The caches start at their defaults (0, zero vector, transparent black). So a light with
    /// intensity 0, range 0 or a position at the origin never sends that value, because it already
    /// matches the cache.
    /// </summary>
    private float OrgLightIntensity = 0f;
    private Color OrgLightColor;
    private Vector3 OrgLightInvDir;
    private Vector3 OrgLightPosition;
    private float OrgLightRange;
    private float OrgLightSpotAngle;

    void Start()
    {
        m_kLight = GetComponent<Light>();
        m_kLight.enabled = false;
        m_kLight.cullingMask = 0;
        m_kLightTRS = this.transform;
        SetShaderParams();
    }

    private void SetShaderParams()
    {
        if (!OrgLightIntensity.Equals(m_kLight.intensity))
        {
            OrgLightIntensity = m_kLight.intensity;
            // The shader gets twice the intensity, so 1.5 becomes 3, while the cache keeps the
            // undoubled 1.5 for comparison.
            Shader.SetGlobalFloat(_LightIntensity, m_kLight.intensity * 2);
        }
        if (!m_kLight.color.Equals(OrgLightColor))
        {
            OrgLightColor = m_kLight.color;
            Shader.SetGlobalColor(_LightColor, m_kLight.color);
        }
        // Directional lights send only the inverse direction, point lights send position and
        // range, and spot lights send all four. Any other light type sends only intensity and
        // color.
        if (m_kLight.type == LightType.Directional)
        {
            // Unity's Vector3 != uses a small tolerance, so rotations too small to pass it are not
            // sent again.
            if (OrgLightInvDir != -m_kLightTRS.forward)
            {
                OrgLightInvDir = -m_kLightTRS.forward;
                Shader.SetGlobalVector(_LightInvDir, -m_kLightTRS.forward);
            }
        }
        else if (m_kLight.type == LightType.Point)
        {
            if (OrgLightPosition != m_kLightTRS.position)
            {
                OrgLightPosition = m_kLightTRS.position;
                Shader.SetGlobalVector(_LightPosition, m_kLightTRS.position);
            }
            if (OrgLightRange != m_kLight.range)
            {
                OrgLightRange = m_kLight.range;
                Shader.SetGlobalFloat(_LightRange, m_kLight.range);
            }
        }
        else if (m_kLight.type == LightType.Spot)
        {
            // OrgLightInvDir is the same cache the directional branch uses, so both branches write
            // the same global.
            if (OrgLightInvDir != -m_kLightTRS.forward)
            {
                OrgLightInvDir = -m_kLightTRS.forward;
                Shader.SetGlobalVector(_LightInvDir, -m_kLightTRS.forward);
            }
            if (OrgLightPosition != m_kLightTRS.position)
            {
                OrgLightPosition = m_kLightTRS.position;
                Shader.SetGlobalVector(_LightPosition, m_kLightTRS.position);
            }
            if (!OrgLightRange.Equals(m_kLight.range))
            {
                OrgLightRange = m_kLight.range;
                Shader.SetGlobalFloat(_LightRange, m_kLight.range);
            }
            if (!OrgLightSpotAngle.Equals(m_kLight.spotAngle))
            {
                OrgLightSpotAngle = m_kLight.spotAngle;
                Shader.SetGlobalFloat(_LightSpotAngle, m_kLight.spotAngle);
            }
        }
    }

    void Update()
    {
        // With the flag off, changes to the light after Start never reach the shaders.
        if(!_RefreshParamsAlways)
        return;
        if (m_kLight == null)
            return;
        SetShaderParams();
    }
}
