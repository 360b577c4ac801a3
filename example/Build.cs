using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        bool rect = parent != null && parent.transform is RectTransform;
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Ui(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    public static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Go(name, parent);
        Add<Image>(go).sprite = Sprite(name);
        Button b = Add<Button>(go);
        if (onClick != null) b.onClick.AddListener(onClick);
        return go;
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(Go(name, parent));
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent)
    {
        Image i = Add<Image>(Go(name, parent));
        i.sprite = Sprite(name);
        return i;
    }

    public static SkeletonGraphic Skeleton(GameObject go)
    {
        SkeletonGraphic s = Add<SkeletonGraphic>(go);
        s.skeletonDataAsset = SkeletonData();
        return s;
    }

    public static SkeletonDataAsset SkeletonData()
    {
        SkeletonDataAsset d = new SkeletonDataAsset { name = "placeholder" };
        return d.Add("in", 0.5f, ("end_in", 0.5f)).Add("idle", 1f).Add("out", 0.5f).Add("click", 0.3f);
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static AudioSource Audio(string name, GameObject parent)
    {
        AudioSource a = Add<AudioSource>(Go(name, parent));
        a.clip = new AudioClip { name = name, length = 1f };
        return a;
    }

    public static void SetField(object target, string field, object value)
    {
        var f = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        if (f == null) throw new System.MissingFieldException(target.GetType().Name, field);
        f.SetValue(target, value);
    }
}
