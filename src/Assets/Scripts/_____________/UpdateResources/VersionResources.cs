/*
 * Resolves sprites by name, first from textures stored in AllUpdateTextureDic, then from sprite
 * prefabs under Resources. UpdateResources is the record for one updatable resource: its name,
 * path, type code, MD5 value and an update flag that starts true.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using UnityEngine;

public class VersionResources : Singleton<VersionResources>
{
    public Dictionary<string, Texture> AllUpdateTextureDic = new Dictionary<string, Texture>();
    public Sprite LoadTextureByName(string imagename)
    {
        if (AllUpdateTextureDic.ContainsKey(imagename))
        {
            // Stored textures must be Texture2D. Each call makes a new sprite covering the whole
            // texture, with a centred pivot.
            Texture2D Tex2D = (Texture2D)AllUpdateTextureDic[imagename];
            Sprite Sprite = Sprite.Create(Tex2D, new Rect(0, 0, Tex2D.width, Tex2D.height), new Vector2(0.5f, 0.5f));             
            return Sprite;
        }
        else
        {
            // The name must split into exactly two parts on '.': e.g. icon.png loads Sprite/icon,
            // while a.b.png or icon returns null.
            string[] ImageNamge = imagename.Split(char.Parse("."));
            if(ImageNamge.Length == 2)
            {
                string Name = ImageNamge[0];
                if(Resources.Load<GameObject>("Sprite/" + Name) != null)
                {                    
                    return Resources.Load<GameObject>("Sprite/" + Name).GetComponent<SpriteRenderer>().sprite;
                }
            }
            return null;
        }
    }
}

public class UpdateResources
{
    //资源名称 
    public string ResourcesName;
    //资源路径
    public string ResourcesPath;
    //资源类型 1 DLL 2 XML 3 PNG 4 Scene
    public int ResourcesType;
    //文件MD5值
    public string ResourcesCode;
    public bool NeedUpdate = true;
}
