// Stand-in for the scene and prefab data that Unity would deserialize: blank placeholders and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        // Gives each null serialized (public or [SerializeField]) Object-typed field of target a blank placeholder, as a wired prefab would have it.
        internal static void Fill(Object target, GameObject owner, bool asset, int depth)
        {
            // Unity leaves these fields null on objects made in code, so code that reads them
            // finds blank objects here where the player would find null.
            if (depth <= 0) return;
            Type own = target.GetType();
            foreach (FieldInfo f in own.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || ft == own
                    || ft.ContainsGenericParameters || f.GetValue(target) != null) continue;
                Object value;
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    GameObject g = new GameObject(f.Name, asset);
                    if (owner != null) g.transform.parent = owner.transform;
                    value = ft == typeof(GameObject) ? g : ft == typeof(Transform) ? g.transform : g.AddComponent(ft, depth - 1);
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(ft))
                {
                    int keep = Host.PlaceholderDepth;
                    Host.PlaceholderDepth = depth - 1;
                    try { value = ScriptableObject.CreateInstance(ft); } finally { Host.PlaceholderDepth = keep; }
                }
                else
                {
                    value = (Object)Activator.CreateInstance(ft, true);
                    Host.Assets.Add(value);
                }
                value.name = f.Name;
                f.SetValue(target, value);
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if (original is Component) return Clone(((Component)original).gameObject).map[original];
            if (original is GameObject) return Clone((GameObject)original).map[original];
            // Copies every field shallowly, private ones included, where Unity copies only an
            // asset's serialized data.
            Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.name = original.name + "(Clone)";
            Host.Assets.Add(copy);
            return copy;
        }

        class Copy { internal Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance); }

        static Copy Clone(GameObject root)
        {
            Copy c = new Copy();
            GameObject top = Make(root, null, c);
            top.name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in c.map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, c);
            if (top.activeInHierarchy) Host.ActiveChanged(top, true);
            return c;
        }

        static GameObject Make(GameObject src, Transform parent, Copy c)
        {
            GameObject g = new GameObject(src.name, false);
            if (!src.activeSelf) g.SetActive(false);
            c.map[src] = g;
            c.map[src.transform] = g.transform;
            g.transform.parent = parent;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.rotation = src.transform.rotation;
            foreach (Component comp in src.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(comp.GetType(), true);
                nc.go = g;
                g.components.Add(nc);
                c.map[comp] = nc;
            }
            foreach (Transform child in src.transform.children) Make(child.go, g.transform, c);
            return g;
        }

        // Copies the fields Unity serializes (public or [SerializeField]); refs into the copied hierarchy are remapped.
        static void CopyFields(Object from, Object to, Copy c)
        {
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly
                        || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), c));
                }
        }

        /// <summary>
        /// Nested values that are not Unity Objects, arrays or List&lt;&gt; are shared by reference
        /// between original and copy, whereas Unity copies serializable classes by value.
        /// </summary>
        static object Remap(object v, Copy c)
        {
            Object o = v as Object;
            Object mapped;
            if ((object)o != null) return c.map.TryGetValue(o, out mapped) ? mapped : o;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), c), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) l.Add(Remap(e, c));
                return l;
            }
            return v;
        }
    }
}
