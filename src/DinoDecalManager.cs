/*
 * Loads every Texture2D under the Decals/Textures resources folder into a name-keyed dictionary
 * and drives the player's DinoDecalHandler from UI input. Awake stores the instance for static
 * access. OnEnable resets the slider, fetches the handler, reloads textures and fills the scroll
 * view, so textures exist before any decal is chosen by name. Choosing a decal swaps the texture
 * and reapplies the remembered color, which also takes a storybook screenshot.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

public class DinoDecalManager : CalletorBehaviour
{
    public UISlider Slider;
    public DecallScrolViewHandler DecalScrollView;

    DinoDecalHandler _dinoDecalHandler;
    private bool mTilingWasSet = false;

    private static DinoDecalManager mInstance;

    Dictionary<string,Texture> _texturesLoadedInMemory = new Dictionary<string, Texture>();

    List<string> _currentDecalTextures = new List<string>();
    Color mActiveColor = Color.white;

    public string[] TextureNames
    {
        // Builds a fresh array on each read, so callers cannot change the dictionary through it.
        get { return _texturesLoadedInMemory.Keys.ToArray(); }
    }

    public bool DecalSizeWasChanged
    {
        get;
        set;
    }

    public static DinoDecalManager Get
    {
        get
        {
            return mInstance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        mInstance = this;
    }

	// Use this for initialization
	void OnEnable ()
	{
	    // Without a player manager nothing is loaded and the slider keeps its value.
	    if (PlayerManager.Get() == null)
	        return;

        Slider.value = 0.5f;

        _dinoDecalHandler = PlayerManager.Player.GetComponent<DinoDecalHandler>();
        if (_dinoDecalHandler == null)
        {
            DebugUtils.LogError(" PlayerManager.Player.GetComponent<DinoDecalHandler>() is NULL ! ");
        }

	    LoadAllTextures();
        DecalScrollView.PopulateDecals();
	    DebugUtils.Log("_texturesLoadedInMemory " + _texturesLoadedInMemory.Count);
	}

    void OnDisable()
    {
        if(_texturesLoadedInMemory.Count == 0) return;
    }

    public void LoadAllTextures()
    {
        // Replacing the dictionary lets a second OnEnable avoid duplicate-key errors from Add;
        // textures held by the old dictionary are not unloaded here.
        _texturesLoadedInMemory = new Dictionary<string, Texture>();

        var directoryPath = "Decals/Textures";
        var textures = Resources.LoadAll<Texture2D>(directoryPath);
        foreach (var texture in textures)
        {
            // Add throws if two textures in the folder share a name.
            _texturesLoadedInMemory.Add(texture.name, texture);
        }
    }

    public void SetTiling()
    {
        if (_dinoDecalHandler == null)
            return;

        // The slider is inverted: a value of 0.8 gives tiling 0.2, and 0.5 gives 0.5.
        _dinoDecalHandler.SetTiling(1-Slider.value);

        // The first call only sets the flag; only later calls mark DecalSizeWasChanged. This class
        // never resets either flag.
        if (mTilingWasSet)
            DecalSizeWasChanged = true;
        else
            mTilingWasSet = true;
    }

    public void SetDecalColor( Color color )
    {
        if (_dinoDecalHandler == null)
            return;



        List<Transform> selection = new List<Transform>();

        StorybookEntryMetaData inMetaData = new StorybookEntryMetaData();
        string screenShotCaption = "Changed my markings";

        inMetaData.StorybookEvent = eStorybookEvent.eInteract;
        inMetaData.StorybookItem = eInteractionType.eMarkings;
        // Every color change, including the reapply from SetDecalByName, records a screenshot with
        // an empty selection before the color is applied.
        StorybookManager.Get.TakeScreenShot(screenShotCaption, 0.0f, selection, inMetaData, true, false);

        mActiveColor = color;
        _dinoDecalHandler.SetColor(color);
    }

    public void ResetCurrentDecal()
    {
        if (_dinoDecalHandler == null)
            return;

        var gesture = PlayerManager.Player.GetComponent<DinoPettingHandler>();
        gesture.PlayAnimationByGestureType(DinoPettingHandler.GestureType.Petting);

        _dinoDecalHandler.ResetDecal();
    }

    private void ClearAllTexturesInMemory()
    {
        var textureNames = new List<string>(_texturesLoadedInMemory.Keys);
        foreach (var textureName in textureNames)
        {
            UnLoadTexturebyName(textureName);
        }
    }

    private void UnLoadTexturebyName(string texture)
    {
        // A texture named in the current decal list stays loaded, so clearing memory keeps the
        // active decal.
        foreach (var texName in _currentDecalTextures)
        {
            if (texName == texture)
                return;
        }

        Resources.UnloadAsset(_texturesLoadedInMemory[texture]);
        _texturesLoadedInMemory.Remove(texture);
    }

    public void SetDecalByName(string textureName)
    {
        _currentDecalTextures.Clear();
        // An unknown name throws here, after the current list has already been cleared.
        var texture = _texturesLoadedInMemory[textureName];
        _currentDecalTextures.Add(textureName);

        // The handler is fetched again on every call.
        _dinoDecalHandler = PlayerManager.Player.GetComponent<DinoDecalHandler>();
        if (_dinoDecalHandler == null)
            return;

        _dinoDecalHandler.ReplaceDecal(texture);

        SetDecalColor(mActiveColor);
    }

    public Texture GetTextureByName( string textureName )
    {
        Texture texture = null;
        // Unlike SetDecalByName, a missing name is logged and null is returned instead of
        // throwing.
        if (!_texturesLoadedInMemory.TryGetValue(textureName, out texture))
        {
            DebugUtils.LogError(string.Format("{0} texture is not in the dictionary", textureName));
            return null;
        }

        return texture;
    }

}
