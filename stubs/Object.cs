// Stand-in for the Unity engine: objects, components and the components the scripts use.
// Written from the game scripts' calls; plain, but each member does what the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    public string name;

    // Destroys a GameObject or one component at the end of the frame, or after t seconds
    public static void Destroy(Object obj, float t = 0) => Player._destroys[obj] = Player._time + t;

    public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject)._keep = true;

    // Live components of the type or a subtype, on active objects only
    public static Object[] FindObjectsOfType(Type type) => Player.Live().FindAll(type.IsInstanceOfType).ToArray();

    // Copies a GameObject with copies of its components; the copy is active
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = (GameObject)original;
        GameObject copy = new GameObject(prefab.name + "(Clone)");
        copy.transform.position = position;
        copy.transform.localScale = prefab.transform.localScale;
        foreach (Component component in prefab._components.FindAll(c => !(c is Transform)))
        {
            copy.Add((Component)component.MemberwiseClone());
        }
        return copy;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> _components = new List<Component>();
    internal bool _active = true;
    internal bool _keep;

    public bool isStatic;

    public GameObject(string name)
    {
        this.name = name;
        Player._objects.Add(this);
        Add(new Transform());
    }

    public Transform transform => GetComponent<Transform>();

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    public T GetComponent<T>() where T : Component => (T)_components.Find(c => c is T);

    // An inactive object is a prefab: it is neither found nor updated
    public void SetActive(bool value)
    {
        if (value != _active)
        {
            _active = value;
            _components.ForEach(c => Player.Wake(c, value));
        }
    }

    internal Component Add(Component component)
    {
        foreach (RequireComponent required in component.GetType().GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!_components.Exists(required._type.IsInstanceOfType))
            {
                Add((Component)Activator.CreateInstance(required._type));
            }
        }

        // The serializer leaves no public string or array field null
        foreach (FieldInfo field in component.GetType().GetFields())
        {
            Type type = field.FieldType;
            if (field.GetValue(component) == null && (type == typeof(string) || type.IsArray))
            {
                field.SetValue(component, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : "");
            }
        }

        component.gameObject = this;
        component._awoken = component._started = false;
        _components.Add(component);
        if (_active)
        {
            Player.Wake(component, true);
        }
        return component;
    }
}

public class Component : Object
{
    internal bool _awoken;
    internal bool _started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public Renderer renderer => gameObject.GetComponent<Renderer>();
    public Collider collider => gameObject.GetComponent<Collider>();
    public Camera camera => gameObject.GetComponent<Camera>();
    public NetworkView networkView => gameObject.GetComponent<NetworkView>();
}

public class Behaviour : Component
{
    private bool _enabled = true;

    public bool enabled
    {
        get => _enabled;
        set
        {
            if (value != _enabled)
            {
                _enabled = value;
                if (gameObject != null && gameObject._active)
                {
                    Player.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    // Runs to the first yield, then resumes once a frame while this script lives
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Player._coroutines.Add(new KeyValuePair<Component, IEnumerator>(this, routine));
        }
    }
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Vector3 localEulerAngles;
    public Vector3 localScale = Vector3.one;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint(localPosition);
        set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
    }

    // Scale, then rotation Z, X, Y, then translation, then the parent's matrix
    public Matrix4x4 localToWorldMatrix
    {
        get
        {
            const float ToRadians = (float)Math.PI / 180;
            Vector3 angles = localEulerAngles;
            N.Matrix4x4 local = N.Matrix4x4.CreateScale(localScale.ToNumerics())
                * N.Matrix4x4.CreateFromYawPitchRoll(angles.y * ToRadians, angles.x * ToRadians, angles.z * ToRadians)
                * N.Matrix4x4.CreateTranslation(localPosition.ToNumerics());
            return new Matrix4x4(parent == null ? local : local * parent.localToWorldMatrix._matrix);
        }
    }

    public Vector3 InverseTransformPoint(Vector3 position)
    {
        N.Matrix4x4.Invert(localToWorldMatrix._matrix, out N.Matrix4x4 inverse);
        return new Matrix4x4(inverse).MultiplyPoint(position);
    }
}

public class Texture : Object
{
}

public class Material : Object
{
    public Vector2 mainTextureOffset;
}

public class Renderer : Component
{
    private Material _material;

    // This renderer's own material
    public Material material => _material ??= new Material();
}

public class Collider : Component
{
}

public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;
}

// An orthographic camera: its position is at the screen's centre
public class Camera : Behaviour
{
    /// <summary>
    /// Always orthographic with size 5, where a default Unity camera is perspective.
    /// </summary>
    public float orthographicSize = 5;

    /// <summary>
    /// Ignores the camera's rotation, and z is the plain difference in world z.
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        float pixelsPerUnit = Screen.height / 2f / orthographicSize;
        Vector3 offset = position - transform.position;
        return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
    }
}

public class AudioClip : Object
{
    /// <summary>
    /// A settable field here, where Unity's AudioClip.length is read-only.
    /// </summary>
    public float length;
}

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("Playing " + clip.name + " at volume " + volumeScale);
}

public class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName) { }
}

public class RequireComponent(Type requiredComponent) : Attribute
{
    internal readonly Type _type = requiredComponent;
}

public class ExecuteInEditMode : Attribute;

public class RPC : Attribute;
