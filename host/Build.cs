// Small helpers for the scene builders: what the editor's hierarchy and inspector would hold.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    static class Build
    {
        public static GameObject Go(string name, Object parent, params Type[] types)
        {
            var go = new GameObject(name, types);
            // When parent is a GameObject or a Component, the new object is parented to that
            // object's transform with worldPositionStays false, so its local position, rotation
            // and scale start at the parent's origin; a null or destroyed parent leaves it at the
            // scene root.
            if (parent) go.transform.SetParent(parent is GameObject g ? g.transform : ((Component)parent).transform, false);
            return go;
        }

        /// <summary>
        /// RectTransform goes first in the component list, so the object has a RectTransform from
        /// creation, before any Text, Image or Button is added to it.
        /// </summary>
        public static GameObject Ui(string name, Object parent, params Type[] types) =>
            Go(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

        /// <summary>
        /// Creates a root-level object holding one new component and returns that component;
        /// callers reach the object through its gameObject.
        /// </summary>
        public static T Add<T>(string name) where T : Component => Go(name, null).AddComponent<T>();

        public static Text Text(string name, Object parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Object parent)
        {
            Image i = Ui(name, parent).AddComponent<Image>();
            // The image gets a new Sprite rather than none.
            i.sprite = new Sprite();
            return i;
        }

        public static Button Button(string name, Object parent, UnityAction onClick = null)
        {
            GameObject go = Ui(name, parent);
            // The Image is added before the Button on the same object and gets its own new Sprite,
            // just as the Image helper does.
            go.AddComponent<Image>().sprite = new Sprite();
            Button b = go.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static GameObject Hidden(GameObject go)
        {
            // Returns the same object, so a call can wrap a construction expression and still be
            // assigned, as the scene builders do throughout.
            go.SetActive(false);
            return go;
        }

        public static T Prefab<T>(T c) where T : Component
        {
            // What MakePrefab returns is discarded; the component is returned so fields typed as
            // that component can take it directly.
            Engine.MakePrefab(c.gameObject);
            return c;
        }

        public static StatValuePair Stat(StatType type, int value) => new StatValuePair { type = type, value = value };

        // An animal of the pools: collider, animator, health bar; its corpse is food.
        public static T Npc<T>(string name, string key, int damage, bool agressive, int reward) where T : NPCBehaviour
        {
            // Every animal gets a collider of radius 1 and an Animator on the same object before
            // its NPCBehaviour subclass is added.
            GameObject go = Go(name, null, typeof(SphereCollider), typeof(Animator));
            go.GetComponent<SphereCollider>().radius = 1f;
            T npc = go.AddComponent<T>();
            npc.task_key = new[] { key };
            npc.damage = damage;
            npc.agressive = agressive;
            npc.reward = reward;
            npc.eatable_corpse = true;
            // Every animal carries hunger 30 and health 10, whatever the other arguments are.
            npc.values = new[] { Stat(StatType.hunger, 30), Stat(StatType.health, 10) };
            Set(npc, "obj_interractable_type", InterractableType.Enemy);
            GameObject bar = Go("HealthBar", go);
            // The bar sits 2.5 units above the animal's origin; its back and fill renderers are
            // two child objects under it.
            bar.transform.localPosition = new Vector3(0f, 2.5f, 0f);
            var health = bar.AddComponent<HealthIndicator>();
            health.anim_time = 0.3f;
            health.sr_back = Go("Back", bar).AddComponent<SpriteRenderer>();
            health.sr_fill = Go("Fill", bar).AddComponent<SpriteRenderer>();
            return npc;
        }

        // A private or protected serialized field, as the inspector sets it.
        public static void Set(object o, string field, object value) => Field(o.GetType(), field).SetValue(o, value);

        /// <summary>
        /// Reads a field through the same lookup that Set uses.
        /// </summary>
        public static object Get(object o, string field) => Field(o.GetType(), field).GetValue(o);

        static FieldInfo Field(Type t, string name)
        {
            // DeclaredOnly limits each GetField call to the fields a single class declares, so the
            // loop must climb the base classes itself; this is how private fields of a base class
            // are found.
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null; t = t.BaseType)
                if (t.GetField(name, all) is FieldInfo f) return f;
            // Reached only when no class in the chain declares the field.
            throw new MissingFieldException(name);
        }
    }
}
