/*
 * Puts a decal texture on the dino's body meshes by replacing each "body" renderer's first
 * material with a new one that uses the decal shader, then scales its tiling and sets its color.
 * Tiling and color are applied only to materials whose main texture is the current decal, so
 * ReplaceDecal must run before SetTiling or SetColor has any effect. ReplaceDecal reapplies the
 * last slider value.
 */
using UnityEngine;

public class DinoDecalHandler : CalletorBehaviour
{
    private const string materialPath = "Decals/DinoDecalMaterial";

    private Material _decalMaterial;
    private Texture _currentTexture;

    private SkinnedMeshRenderer[] _renderers;
    private UISlider _decalSlider;

    private float _decalRatio;
    private float _sliderValue;
    /// <summary>
    /// Last slider value, reapplied when a new decal is set; it starts at 1, which gives the
    /// maximum tiling.
    /// </summary>
    private float _previousSliderValue = 1f;

    private readonly float _decalMinValue = 1.0f;
    private readonly float _decalMaxValue = 20.0f;

    protected override void Awake()
    {
        base.Awake();
        _decalMaterial = Resources.Load(materialPath) as Material;
        DebugUtils.AssertMessage(_decalMaterial != null, "material is null");

        _renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    private void Start()
    {
        // The range of tiling above the minimum: 19 with the fixed 1 to 20 limits.
        _decalRatio = _decalMaxValue - _decalMinValue;
    }

    private void Update()
    {
    }

    public void ReplaceDecal(Texture texture)
    {
        _currentTexture = texture;

        // Only the shader of the loaded material is reused; the new material carries the decal
        // texture.
        var newMaterial = new Material(_decalMaterial.shader);
        newMaterial.mainTexture = _currentTexture;

        foreach(var skinnedMeshRenderer in _renderers)
            if(skinnedMeshRenderer.name.Contains("body"))
            {
                var size = skinnedMeshRenderer.materials.Length;
                var materials = new Material[size];
                // The array is rebuilt and assigned as a whole because a renderer's materials
                // property returns a copy.
                for (int i = 0; i < size; ++i)
                {
                    if(i == 0)
                        materials[i] = newMaterial;
                    else
                        materials[i] = skinnedMeshRenderer.materials[i];
                }
                skinnedMeshRenderer.materials = materials;
            }
        SetTiling(_previousSliderValue);
    }

    public void ResetDecal()
    {
        foreach(var skinnedMeshRenderer in _renderers)
            if(skinnedMeshRenderer.name.Contains("body"))
            {
                Destroy(skinnedMeshRenderer.materials[0]);
                skinnedMeshRenderer.materials[1].color = Color.white;
            }
        _currentTexture = null;
    }

    public void SetTiling(float value)
    {
        // Maps a slider value of 0 to 1 onto a tiling of 1 to 20. For example, 0.5 gives 0.5 × 19
        // + 1 = 10.5, and values outside the range are clamped.
        float newTiling = value * _decalRatio;
        newTiling += _decalMinValue;
        newTiling = Mathf.Clamp(newTiling, _decalMinValue, _decalMaxValue);
        _sliderValue = value;
        _previousSliderValue = _sliderValue;

        foreach(var skinnedMeshRenderer in _renderers)
            if(skinnedMeshRenderer.name.Contains("body"))
                foreach(var material in skinnedMeshRenderer.materials)
                    if(material.mainTexture == _currentTexture)
                        material.mainTextureScale = new Vector2(newTiling, newTiling);
    }

    public void SetColor(Color color)
    {
        foreach(var skinnedMeshRenderer in _renderers)
            if(skinnedMeshRenderer.name.Contains("body"))
                foreach(var material in skinnedMeshRenderer.materials)
                        if(material.mainTexture == _currentTexture)
                            material.color = color;
    }
}
