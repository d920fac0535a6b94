// Engine stand-in: objects, components, transforms and behaviours with their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // Carried out at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyQueue.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        static bool IsNull(Object obj) => obj is null || obj.destroyed;

        public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : ReferenceEquals(x, y);

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object obj) => !IsNull(obj);

        public override bool Equals(object other) => other is Object obj && this == obj;

        public override int GetHashCode() => base.GetHashCode();
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        readonly Transform ownTransform;
        internal readonly List<Component> components = new();
        internal bool kept;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            ownTransform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public Transform transform => destroyed
            ? throw new MissingReferenceException($"The object of type 'GameObject' named {name} has been destroyed.")
            : ownTransform;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && parentActive;

        bool parentActive => ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy;

        internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.Enable(behaviour, true);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (parentActive)
            {
                Toggle(value);
            }
        }

        void Toggle(bool value)
        {
            foreach (var behaviour in behaviours.ToList())
            {
                Engine.Enable(behaviour, value);
            }
            foreach (var child in ownTransform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                child.gameObject.Toggle(value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // Without rotation: position and scale only.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform == null ? value : Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;

        public bool isDone => done;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal bool stopped;

        // Moves on when what it waits for is over; false once it has ended.
        internal bool Step()
        {
            if (stopped || owner.destroyed)
            {
                return false;
            }
            bool ready = waitingFor switch
            {
                WaitForSeconds wait => Time.time >= wait.until,
                AsyncOperation operation => operation.isDone,
                _ => true
            };
            if (!ready)
            {
                return true;
            }
            try
            {
                if (routine.MoveNext())
                {
                    waitingFor = routine.Current;
                    if (waitingFor is WaitForSeconds wait)
                    {
                        wait.until = Time.time + wait.seconds;
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return false;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.stopped = true;

        // Invoke is not carried, so there is nothing to cancel.
        public void CancelInvoke() { }
    }
}
