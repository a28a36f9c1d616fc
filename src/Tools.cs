/*
 * Static helpers for a Unity game: main-camera edges, random numbers, a capped percentage,
 * substring cutting, transform sizes and edges, colour fades and Resources loading. LoadFromRes
 * and LoadSprite pass a path through Between, keeping only the text between Constants._resources
 * and Constants._dot, and hand that to Resources.Load. The ChangeColor overloads are coroutines.
 * They only advance when a MonoBehaviour runs them with StartCoroutine, and they step once per
 * frame by Time.deltaTime.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace QuickGolf
{
public class Tools
{
    /// <summary>
    /// Viewport (1,0) is the bottom-right corner, and the Vector2 conversion drops z.
    /// </summary>
    public static Vector2 CameraEdgeRight => Camera.main.ViewportToWorldPoint( new Vector3(1,0, Camera.main.nearClipPlane));
    public static Vector2 CameraEdgeLeft => Camera.main.ViewportToWorldPoint( new Vector3(0,0, Camera.main.nearClipPlane));
    
    //rand int range
    public static int RandomInt(int min,int max) => Random.Range(min, max);
    
    public static float RandomFloat(float min,float max) => Random.Range(min, max);
    
    /// <summary>
    /// Gives part as a percentage of the whole, cut down to an int, and returns 100 when part is at
    /// least the whole. For example, (8,3) gives 300/8 = 37.5, which becomes 37.
    /// </summary>
    public static int GetPercentage(int aFrom,int bPart)
    {
        float from = aFrom;
        float part = bPart;
        if (aFrom <= bPart) return 100;
        float pos = (part * 100) / from;
        return (int)pos;
    }

    /// <summary>
    /// Returns the text after the last match of a, so After("a/b/c","/") is "c". It returns empty
    /// when a is missing or ends the string.
    /// </summary>
    public static string After(string value, string a)
    {
        int posA = value.LastIndexOf(a);
        if (posA == -1)
        {
            return "";
        }
        int adjustedPosA = posA + a.Length;
        if (adjustedPosA >= value.Length)
        {
            return "";
        }
        return value.Substring(adjustedPosA);
    }
    
    /// <summary>
    /// Cuts from the end of the first a to the start of the last b, so Between("x[ab]y","[","]") is
    /// "ab". It returns empty if either is missing or nothing lies between them.
    /// </summary>
    public static string Between(string value, string a, string b)
    {
        int posA = value.IndexOf(a);
        int posB = value.LastIndexOf(b);
        if (posA == -1)
        {
            return "";
        }
        if (posB == -1)
        {
            return "";
        }
        int adjustedPosA = posA + a.Length;
        if (adjustedPosA >= posB)
        {
            return "";
        }
        return value.Substring(adjustedPosA, posB - adjustedPosA);
    }
    
    public static Color SetAlpha(Color col, float alpha) 
    {
        return new Color(col.r, col.g, col.b, alpha);
    }

    /// <summary>
    /// Treats localScale as the object's size centred on its position, so parent scale and rotation
    /// are ignored. An unlisted edge returns zero.
    /// </summary>
    public static Vector2 FindEdge(Transform obj, EdgesTypes edge)
    {
        float scaleX = obj.localScale.x;
        float scaleY = obj.localScale.y;
        switch (edge)
        {
            case EdgesTypes.LeftBottom:
                return new Vector2(obj.position.x - scaleX / 2f, obj.position.y - scaleY / 2f);
            case EdgesTypes.LeftTop:
                return new Vector2(obj.position.x - scaleX / 2f, obj.position.y + scaleY / 2f);
            case EdgesTypes.RightBottom:
                return new Vector2(obj.position.x + scaleX / 2f, obj.position.y - scaleY / 2f);
            case EdgesTypes.RightTop:
                return new Vector2(obj.position.x + scaleX / 2f, obj.position.y + scaleY / 2f);
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// This is localScale alone, so it is a true size only for a unit-sized object.
    /// </summary>
    public static Vector2 GetWorldSize(Transform trans)
    {
        float scaleX = trans.localScale.x;
        float scaleY = trans.localScale.y;
        return new Vector2(scaleX,scaleY);
    }

    public static bool IsOdd(int value)
    {
        return value % 2 != 0;
    }
    
    /// <summary>
    /// Multiplies the sprite's own bounds by the local scale.
    /// </summary>
    public static Vector2 GetWorldSize(SpriteRenderer spriteRen)
    {
        float scaleX = spriteRen.sprite.bounds.size.x  * spriteRen.transform.localScale.x;
        float scaleY = spriteRen.sprite.bounds.size.y  * spriteRen.transform.localScale.y;
        return new Vector2(scaleX,scaleY);
    }
    
    /// <summary>
    /// The Vector2 becomes a Vector3 with z set to 0.
    /// </summary>
    public static void SetWorldSize(Transform trans,Vector2 worldSize)
    {
        trans.localScale = new Vector2(worldSize.x,worldSize.y);
    }

    public static Transform FindEdgeMeshs(MeshFilter[] arrMeshF, Sides side)
    {
        Transform[] arr = new Transform[arrMeshF.Length];
        for (int index = 0; index < arrMeshF.Length; index++)
        {
            arr[index] = arrMeshF[index].transform;
        }
        return FindEdgeTrans(arr, side);
    }
    
    /// <summary>
    /// The first pass finds the smallest and largest x. The second pass keeps the highest y among
    /// elements at that x. For x 1,1,3 with y 2,5,0, Left gives the y=5 element. An empty array
    /// returns null.
    /// </summary>
    public static Transform FindEdgeTrans(Transform[] arr,Sides side)
    {
        float x_min = float.MaxValue;
        float x_max = float.MinValue;
        foreach (var e in arr)
        {
            if (e.position.x <= x_min) x_min = e.position.x;
            if (e.position.x >= x_max) x_max = e.position.x;
        }
        
        float findx = side == Sides.Left ? x_min : x_max;

        float other = float.MinValue;
        Transform expectedElement = null;
        foreach (var e in arr)
        {
            if (Mathf.Approximately(e.position.x,findx))
            {
                if (e.position.y > other) 
                {
                    other = e.position.y;
                    expectedElement = e;
                }
            }
        }
        return expectedElement;
    }
    
    /// <summary>
    /// The last step can push t past 1, but Color.Lerp clamps it, so the end colour is reached
    /// exactly. With a duration of zero or less, nothing changes.
    /// </summary>
    public static IEnumerator ChangeColor(Material target, Color color, float duration)
    {
        var timeElapsed = 0f;
        var startColor = target.color;
        var endColor = color;
    
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            target.color = Color.Lerp(startColor, endColor, timeElapsed / duration);
            yield return null;
        }
    }
    
    /// <summary>
    /// Same fade as the Material overload, applied to a TextMesh.
    /// </summary>
    public static IEnumerator ChangeColor(TextMesh target, Color color, float duration)
    {
        var timeElapsed = 0f;
        var startColor = target.color;
        var endColor = color;
    
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            target.color = Color.Lerp(startColor, endColor, timeElapsed / duration);
            yield return null;
        }
    }
    
    /// <summary>
    /// Same fade again, for a UI Text.
    /// </summary>
    public static IEnumerator ChangeColor(Text target, Color color, float duration)
    {
        var timeElapsed = 0f;
        var startColor = target.color;
        var endColor = color;
    
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            target.color = Color.Lerp(startColor, endColor, timeElapsed / duration);
            yield return null;
        }
    }

    /// <summary>
    /// The plain cast throws if the loaded object is not a T.
    /// </summary>
    public static T LoadFromRes<T>(string path)
    {
        object obj = Resources.Load(Between(path, Constants._resources, Constants._dot));
        return (T)obj;
    }

    /// <summary>
    /// The typed load returns null when no Sprite is found at the trimmed path.
    /// </summary>
    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(Between(path, Constants._resources, Constants._dot));
    }
}
}
