using UnityEngine;
using System;

//this beheviour manage interface buttons' animation

public class Wars_MenuButtons : MonoBehaviour {
    public string path;            //path of texture for this button
	public bool named = false;	   //If true, don't load "buttonName" to the end of the texture file name
    [HideInInspector] public int fingerId;

    [HideInInspector] public bool loaded;       //Intial setting loaded

    public Vector2[] detectPos;                 //tap detect area
    private string lastPath;                    //last texture path


    public Texture normal;            //normal texture
    public Texture mclick;		      //the click texture
    public Texture mover;		      //the mouse over texture

    public bool language = true;	    //if true, The name of the language separate path.
    public bool clickTexture = true;  //If true, use click texture. if false, don't load click texture
    public bool overTexture = false;  //If true, use mouse over texture.
    public bool sceneHeight = false;	//if this button is full screen height
    public bool sceneeWidth = false;	//if this button is full screen width
    public bool circle = false;	      //if this button has a circle type, use this value.
    public bool movable = false;	  //If this button is movable, tap area follows the current position.
    public bool autoLoad = true;	  //if true, loadTexture when button renewal.
    public bool disabled = false;	  //if true, This button cannot be touchable and will not display any texture.
    public bool fixedexture = false;  //if true,  Do not change the button texture any case.

    //interface initializetion.
    public void InitializeInterface(float scaleRatios, Rect size, Wars_SceneElements sceneUse, string lan, bool loadTexture)
    {
        string name, texturePath;
        //Interface instantiate.
        if (loadTexture)
        {
            name = !named ? "/" + gameObject.name : string.Empty;
            texturePath = path;
            if (language)
                texturePath = "Interface/EN/" + path + name;
            else
                texturePath = "Interface/COMMON/" + path + name;

			if (!loaded)
                lastPath = texturePath;

            LoadTexture(lan);
        }

        Rect final = size;

        // Unless the button spans the whole screen, inset size and offset scale together. A
        // full-height or full-width button is centred on its anchor, e.g. height 1080 gives y
        // -540.
        if (!sceneHeight)
        {
            final.height *= scaleRatios;
            final.y *= scaleRatios;
        }
        else
        {
            final.height = Screen.height;
            final.y = (final.height / 2) * -1;
        }

        if (!sceneeWidth)
        {
            final.width *= scaleRatios;
            final.x *= scaleRatios;
        }
        else
        {
            final.width = Screen.width;
            final.x = (final.width / 2) * -1;
        }

        
        // The tap area is computed once here from the viewport position times the screen size plus
        // the inset. detectPos[0] holds the x range and detectPos[1] holds the y range. A circle
        // button gets no area, so CheckMouseOver always returns false for it.
        if (!circle)
        {
            detectPos = new Vector2[2];
            detectPos[0] = new Vector2(transform.position.x * Screen.width + final.x,
                transform.position.x * Screen.width + final.x + final.width);

            detectPos[1] = new Vector2(transform.position.y * Screen.height + final.y,
               transform.position.y * Screen.height + final.y + final.height);
        }

        guiTexture.pixelInset = final;

        // fingerId is reset only on the first setup, so a touch that is in progress survives a
        // later re-init.
        if (!loaded)
            fingerId = -1;

        loaded = true;
    }

    public void SetSize()
    {
    
    }

    //Load texture.
    public void LoadTexture(string lan)
    {
        // A language button uses the lan folder, and other buttons use COMMON. Unless named is
        // set, the GameObject name is added as a subfolder and a state suffix is added to the
        // file.
        string name = !named ? "/" + gameObject.name : string.Empty;
        string texturePath = path;
        if (language)
            texturePath = "Interface/" + lan + "/" + path + name;
        else
            texturePath = "Interface/COMMON/" + path + name;

        Texture old;

		//normal
		if (lastPath != texturePath || guiTexture.texture == null)
		{
			old = guiTexture.texture;
			guiTexture.texture = Resources.Load(texturePath + (!named ? "_normal" : string.Empty), typeof(Texture)) as Texture;
            Resources.UnloadAsset(old);
		}

		normal = guiTexture.texture;

		//pressed
        if (clickTexture)
        {
            try
            {
				// A path change drops the cached pressed texture so it is reloaded from the new
				// path.
				if (lastPath != texturePath)
                {
                    old = mclick;
                    mclick = null;
                    Resources.UnloadAsset(old);
                }

                if (mclick == null)
                    mclick = Resources.Load(texturePath + "_pressed", typeof(Texture)) as Texture;
            }
            catch(Exception e)
            {
                Debug.Log(gameObject.name + " cannot load texture : pressed (" + e.ToString() + ")");
                // After one failed load, the pressed state stays off for every later load.
                clickTexture = false;
            }
        }

        //mouse over
        if (overTexture)
        {
            try
            {
                if (lastPath != texturePath)
                {
                    old = mover;
                    mover = null;
                    Resources.UnloadAsset(old);
                }

                if (mover == null)
                    mover = Resources.Load(texturePath + "_over", typeof(Texture)) as Texture;
            }
            catch (Exception e)
            {
                Debug.Log(gameObject.name + " cannot load texture : over ("+e.ToString()+")");
                overTexture = false;
            }
        }

		lastPath = texturePath;
    }

    public void UnloadTexture()
    {
        Texture old;
        if (guiTexture.texture != null)
        {
            old = guiTexture.texture;
            guiTexture.texture = null;
            normal = null;
            Resources.UnloadAsset(old);
        }
        if (mclick != null)
        {
            old = mclick;
            mclick = null;
            Resources.UnloadAsset(old);
        }
        if (mover != null)
        {
            old = mover;
            mover = null;
            Resources.UnloadAsset(old);
        }
    }

    public void MouseClickEvent()
    {
        if (disabled)
            return;

        if (mclick != null)
            guiTexture.texture = mclick;

    }

    public void MouseUpEvent()
    {
        if(disabled)
            return;

        // Returns to normal unless the pointer is still over the button, so the hover texture
        // survives release.
        if (guiTexture.texture != normal && guiTexture.texture != mover)
            guiTexture.texture = normal;

        fingerId = -1;
    }

    public void MouseOverEvent()
    {
        if (mover != null)
        {
            if(guiTexture.texture != mover)
                guiTexture.texture = mover;
        }
    }

    public void ClearMouseEvent()
    {
        if (disabled)
            return;

        if (guiTexture.texture != normal)
        {
            guiTexture.texture = normal;
        }
    }
 

    /// <summary>
    /// A movable button tests against its current transform and inset instead of the stored
    /// detectPos. Edges count as inside.
    /// </summary>
    public bool CheckMouseOver(Vector3 pos)
    {
        if (disabled)
            return false;

        if (!circle)
        {
            if (!movable)
            {
                if (pos.x >= detectPos[0].x && pos.x <= detectPos[0].y
                    && pos.y >= detectPos[1].x && pos.y <= detectPos[1].y)
                    return true;
            }
            else
            {
                if (pos.x >= transform.position.x * Screen.width + guiTexture.pixelInset.x
                    && pos.x <= transform.position.x * Screen.width + guiTexture.pixelInset.x + guiTexture.pixelInset.width
                    && pos.y >= transform.position.y * Screen.height + guiTexture.pixelInset.y
                    && pos.y <= transform.position.y * Screen.height + guiTexture.pixelInset.y + guiTexture.pixelInset.height)
                    return true;
            }
        }

        return false;
    }

    private void OnValidate()
    {
    }
}
