using UnityEngine;
using System.Globalization;
using System.IO;
using System.Xml;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class MapPrefabCreator : MonoBehaviour
{
    public TextAsset mapXml;
    public tk2dSpriteCollectionData[] collectionsData;
    public float scale = 1.0f;
    public int pixelPerUnits = 100;
    public string sortingLayerName = "MapObjects";
    
    tk2dSpriteCollectionData findSpriteCollectionData(string spriteName)
    {
        foreach(tk2dSpriteCollectionData collData in collectionsData)
        {
            foreach(var sprite in collData.spriteDefinitions)
            {
                if(sprite.name == spriteName) return collData;
            }
        }
        return null;
    }

    public void createFromXml()
    {
        if(mapXml == null) return;
        var reader = new XmlTextReader(new StringReader(mapXml.text));
        reader.XmlResolver = null;
        var gameObj = new GameObject();
        gameObj.name = mapXml.name;
        int order = 0;
        while(reader.Read())
        {
            if(reader.Name != "Image") continue;
            var file = reader.GetAttribute("File");
            var rect = reader.GetAttribute("Rect");
            string[] parts = rect.Split(new char[] { ',', '=', '}' });
            string x = parts[1];
            string y = parts[3];
            string width = parts[5];
            string height = parts[7];

            file = file.Substring(0, file.Length - 4);
            Debug.Log(file + " x=" + x + " y=" + y);

            float posx = (float.Parse(x, CultureInfo.InvariantCulture) + float.Parse(width, CultureInfo.InvariantCulture) / 2) * scale / pixelPerUnits;
            float posy = (float.Parse(y, CultureInfo.InvariantCulture) + float.Parse(height, CultureInfo.InvariantCulture) / 2) * scale / pixelPerUnits;
            
            var gameObject = createObject(posx, posy, file, --order);
            gameObject.transform.parent = gameObj.transform;           
        }
        gameObj.transform.localScale = new Vector3(pixelPerUnits, pixelPerUnits, 1);
    }

    GameObject createObject(float x, float y, string name, int order)
    {
        var obj = new GameObject();
        obj.name = name;
        obj.transform.position = new Vector3(x, -y, 0);
        var collData = findSpriteCollectionData(name);
        if(collData != null)
        {
            tk2dBaseSprite.AddComponent<tk2dSprite>(obj, collData, name);
            var sprite = obj.GetComponent<tk2dSprite>();
            sprite.SortingOrder = order;
        }
        else
        {
            Debug.LogError("can't find sprite '" + name + "' in collections");
            obj.name = "ERROR" + name;
        }
        // Looked up once the sprite has added its renderer.
        var render = obj.GetComponent<Renderer>();
        if (render != null)
        {
            render.sortingOrder = order;
            render.sortingLayerName = sortingLayerName;
        }
		return obj;
    }
}
