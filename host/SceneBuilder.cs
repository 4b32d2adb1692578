/*
 * Builds scenes and registered prefabs by reflection over the game's scripts. Build creates one
 * root script. AddScript and Resolve then fill each empty serialized field of every game script
 * added: a field gets a new child, a prefab asset, a silent clip, or a matching component found on
 * an ancestor. Creating these adds more scripts, whose fields are resolved in turn. SceneTable's
 * Specs give names, array items, holders, extra components, skips and links per field. Linked
 * fields are left for Link, which copies them from other scripts once the whole tree exists.
 * Engine.BeginBuild and EndBuild bracket each build.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the game's scenes in code, as Unity would load them: every object comes from the
/// scripts' serialized fields, and SceneTable adds what fields cannot say.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Only scripts from this assembly are recorded in `made` and get their fields resolved.
    /// SerializedFields also stops climbing base types at this assembly's edge.
    /// </summary>
    static readonly Assembly Game = typeof(WindIsComing).Assembly;

    // Scripts made by the current build, for the links.
    static readonly List<Component> made = new List<Component>();

    /// <summary>The root of the scene built last.</summary>
    public static GameObject Root;

    /// <summary>Builds a scene by the name SceneManager loads ("Logo", "WindIsComing").</summary>
    public static void Build(string scene)
    {
        Engine.BeginBuild();
        // Cleared for each build, so Link only looks at scripts of the scene being built.
        made.Clear();
        foreach (KeyValuePair<string, float> clip in SceneTable.Clips)
        {
            Animator.ClipLengths[clip.Key] = clip.Value;
        }
        if (scene == "Logo")
        {
            Root = Create("LogoScene", null, typeof(LogoScene), Spec.None).gameObject;
        }
        else if (scene == "WindIsComing")
        {
            Root = Create("WindIsComing", null, typeof(WindIsComing), Spec.None).gameObject;
        }
        else
        {
            // An unknown scene name builds nothing, and Root keeps its previous value.
            Debug.LogError("no scene " + scene);
        }
        // Runs last, so the fields it copies from have already been filled.
        Link();
        Engine.EndBuild();
    }

    /// <summary>Registers the prefabs the scripts load by path.</summary>
    public static void RegisterResources()
    {
        Engine.BeginBuild();
        foreach (Res res in SceneTable.Resources)
        {
            // The range is inclusive: First 0 and Last 34 register glider_00 through glider_34. An
            // entry left at 0 and 0 registers its one path.
            for (int i = res.First; i <= res.Last; i++)
            {
                string path = string.Format(res.Path, i);
                // Each object is named after the last segment of its path.
                GameObject obj = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                if (res.Script != null)
                {
                    AddScript(obj, res.Script, Spec.None);
                }
                if (res.Mesh != null)
                {
                    Create(res.Mesh, obj.transform, typeof(MeshRenderer), Spec.None);
                }
                Engine.MakeAsset(obj);
                Resources.Register(path, obj);
            }
        }
        Engine.EndBuild();
    }

    /// <summary>
    /// For GameObject or Transform no script is added, only the spec's parts, and the transform is
    /// returned.
    /// </summary>
    static Component Create(string name, Transform parent, Type script, Spec spec)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.parent = parent;
        }
        obj.transform.localPosition = spec.At ?? Vector3.zero;
        if (script == typeof(GameObject) || script == typeof(Transform))
        {
            AddParts(obj, spec.With);
            return obj.transform;
        }
        return AddScript(obj, script, spec);
    }

    static Component AddScript(GameObject obj, Type script, Spec spec)
    {
        // An existing component is reused, so a script that a part already added is not added
        // twice.
        Component comp = obj.GetComponent(script) ?? obj.AddComponent(script);
        AddParts(obj, spec.With);
        // Components come from both the field's spec and the script's own entry; for example,
        // every LoadingUI object gets its BoxCollider.
        AddParts(obj, SceneTable.Find(script.Name).With);
        AudioSource source = comp as AudioSource;
        // An AudioSource without a clip gets a silent one named after its object, lasting
        // spec.Seconds (1 by default).
        if (source != null && source.clip == null)
        {
            source.clip = new AudioClip(obj.name, spec.Seconds);
        }
        if (script.Assembly == Game)
        {
            made.Add(comp);
            // Fields resolve base class first, in declared order. Resolving one can create objects
            // whose own scripts resolve before the next field.
            foreach (FieldInfo field in SerializedFields(script))
            {
                Resolve(comp, field);
            }
        }
        return comp;
    }

    static void AddParts(GameObject obj, Part[] parts)
    {
        if (parts == null)
        {
            return;
        }
        foreach (Part part in parts)
        {
            Component comp = obj.GetComponent(part.Type) ?? obj.AddComponent(part.Type);
            for (int i = 0; i < part.Values.Length; i += 2)
            {
                // Values are read as pairs of member name and value, e.g. "useGravity", false.
                SetMember(comp, (string)part.Values[i], part.Values[i + 1]);
            }
        }
    }

    /// <summary>
    /// A public property is tried first, then a public field. A name that is neither throws, which
    /// stops the build.
    /// </summary>
    static void SetMember(object target, string name, object value)
    {
        Type type = target.GetType();
        PropertyInfo property = type.GetProperty(name);
        if (property != null)
        {
            property.SetValue(target, value);
            return;
        }
        FieldInfo field = type.GetField(name);
        if (field == null)
        {
            throw new InvalidOperationException(type.Name + " has no member " + name);
        }
        field.SetValue(target, value);
    }

    /// <summary>
    /// Fills one field when it is empty: arrays get the table's elements, lists start empty, an
    /// object or component field points back at an ancestor's or gets a child named after it.
    /// </summary>
    static void Resolve(Component comp, FieldInfo field)
    {
        Spec spec = SpecOf(comp, field);
        Type type = field.FieldType;
        object value = field.GetValue(comp);
        // Skipped and linked fields keep whatever they hold here; Link fills linked ones later.
        if (spec.Skip || spec.Link != null)
        {
            return;
        }
        if (type.IsArray)
        {
            // Arrays of non-object types and arrays that already have elements stay as they are.
            // Without Items, an empty object array becomes a zero-length one.
            if (!IsObjectType(type.GetElementType()) || (value != null && ((Array)value).Length > 0))
            {
                return;
            }
            string[] items = spec.Items ?? new string[0];
            // Example: GroundManager.distances lists Distance_0 and Distance_1 with Index "idx",
            // giving two children whose idx is set to 0 and 1.
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(Make(comp, type.GetElementType(), items[i], i, spec), i);
            }
            field.SetValue(comp, array);
        }
        else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            // A list of objects starts empty and is never filled from the table.
            if (value == null && IsObjectType(type.GetGenericArguments()[0]))
            {
                field.SetValue(comp, Activator.CreateInstance(type));
            }
        }
        else if (IsObjectType(type) && (value as UnityEngine.Object) == null)
        {
            // An empty object field gets the spec's Name, or its own name with the first letter
            // raised: gliderCollider becomes GliderCollider.
            string name = spec.Name ?? Pascal(field.Name);
            field.SetValue(comp, Make(comp, type, name, -1, spec));
        }
    }

    static object Make(Component comp, Type type, string name, int index, Spec spec)
    {
        // Clips are plain objects, never placed in the scene.
        if (type == typeof(AudioClip))
        {
            return new AudioClip(name, spec.Seconds);
        }
        // A prefab is built detached as an asset, with a trailing "Prefab" dropped: diaPrefab
        // gives an asset named Dia holding ItemDia.
        if (spec.Prefab != null)
        {
            if (name.EndsWith("Prefab"))
            {
                name = name.Substring(0, name.Length - "Prefab".Length);
            }
            GameObject asset = Create(name, null, spec.Prefab, spec).gameObject;
            Engine.MakeAsset(asset);
            return asset;
        }
        // A component type first looks at the script's own object, then its ancestors, so a field
        // shares a component already above it instead of making a new child.
        if (type != typeof(GameObject) && type != typeof(Transform))
        {
            for (Transform t = comp.transform; t != null; t = t.parent)
            {
                Component found = t.gameObject.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
        }
        // Abstract field types map to a concrete component, e.g. Renderer to MeshRenderer.
        Type script = SceneTable.Concrete.ContainsKey(type) ? SceneTable.Concrete[type] : type;
        Component child = Create(name, HolderOf(comp, spec.Holder, index), script, spec);
        // The index is written only for array elements, where index is 0 or more.
        if (spec.Index != null && index >= 0)
        {
            SetMember(child, spec.Index, index);
        }
        if (type == typeof(GameObject))
        {
            return child.gameObject;
        }
        return child;
    }

    /// <summary>The transform a new child goes in: the holder field's object, or a plain child.</summary>
    static Transform HolderOf(Component comp, string holder, int index)
    {
        // Without a holder the new object is a direct child of the script's object.
        if (holder == null)
        {
            return comp.transform;
        }
        FieldInfo field = comp.GetType().GetField(holder, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field != null)
        {
            // The holder field is resolved first so it exists. For an array holder, the element at
            // the same index is used: distancesPivot[1] sits inside distances[1].
            Resolve(comp, field);
            object value = field.GetValue(comp);
            if (value is Array)
            {
                value = ((Array)value).GetValue(index);
            }
            GameObject obj = value as GameObject;
            return obj != null ? obj.transform : ((Component)value).transform;
        }
        // Otherwise a child named after the holder is reused or created, so several fields with
        // the same holder share one object.
        for (int i = 0; i < comp.transform.childCount; i++)
        {
            if (comp.transform.GetChild(i).name == holder)
            {
                return comp.transform.GetChild(i);
            }
        }
        return Create(holder, comp.transform, typeof(GameObject), Spec.None).transform;
    }

    /// <summary>Fields that share another script's field get its value once all is built.</summary>
    static void Link()
    {
        foreach (Component comp in made)
        {
            foreach (FieldInfo field in SerializedFields(comp.GetType()))
            {
                string link = SpecOf(comp, field).Link;
                if (link == null)
                {
                    continue;
                }
                string[] parts = link.Split('.');
                // The source is the first made script whose type name matches the part before the
                // dot. When none matches, the field is left as it is.
                Component source = made.Find(c => c.GetType().Name == parts[0]);
                if (source != null)
                {
                    field.SetValue(comp, source.GetType().GetField(parts[1]).GetValue(source));
                }
            }
        }
    }

    static Spec SpecOf(Component comp, FieldInfo field)
    {
        // The key for the actual type is tried first, then the declaring type's, so a subclass can
        // override an inherited field's spec.
        Spec spec = SceneTable.Find(comp.GetType().Name + "." + field.Name);
        if (spec == Spec.None)
        {
            spec = SceneTable.Find(field.DeclaringType.Name + "." + field.Name);
        }
        return spec;
    }

    /// <summary>Public or [SerializeField] instance fields, not hidden nor non-serialized, base first.</summary>
    static List<FieldInfo> SerializedFields(Type type)
    {
        List<FieldInfo> fields = new List<FieldInfo>();
        if (type.BaseType != null && type.BaseType.Assembly == Game)
        {
            fields.AddRange(SerializedFields(type.BaseType));
        }
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (FieldInfo field in type.GetFields(flags))
        {
            // Public fields and fields marked [SerializeField] count, unless marked NonSerialized
            // or HideInInspector.
            bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
            if (serialized && !field.IsDefined(typeof(System.NonSerializedAttribute), true) && !field.IsDefined(typeof(HideInInspector), true))
            {
                fields.Add(field);
            }
        }
        return fields;
    }

    static bool IsObjectType(Type type)
    {
        return type == typeof(GameObject) || type == typeof(AudioClip) || typeof(Component).IsAssignableFrom(type);
    }

    static string Pascal(string name)
    {
        return char.ToUpperInvariant(name[0]) + name.Substring(1);
    }
}
