// Stand-in for the MonsterLove state machine: an enum-driven machine that calls its owner's <State>_Enter/_Update/_Exit methods.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MonsterLove.StateMachine
{
    /// <summary>How a change made while an Enter coroutine still runs is handled.</summary>
    public enum StateTransition
    {
        /// <summary>Waits until the running Enter coroutine has ended, then changes.</summary>
        Safe,
        /// <summary>Stops the running Enter coroutine and changes at once.</summary>
        Overwrite,
    }

    /// <summary>
    /// A state machine over the enum T, driven by methods of its owner found by name, public or
    /// private: <c>Dash_Enter</c>, <c>Dash_Update</c>, <c>Dash_Exit</c> for the state Dash.
    /// ChangeState runs the old state's Exit, then the new state's Enter; an Enter that returns
    /// IEnumerator runs as a coroutine on the owner, and the machine counts as "in transition"
    /// until it ends. The current state's _Update runs every frame right after the
    /// owner's Update (not while a transition coroutine runs), while the owner is alive, enabled,
    /// active and started. Changing to the state the machine is in exits and enters it again.
    /// </summary>
    public class StateMachine<T> : StateMachineRunner.IMachine where T : struct, Enum
    {
        readonly MonoBehaviour owner;
        readonly Dictionary<T, string> names = new Dictionary<T, string>();

        T current;
        bool hasState;
        Transition transition;
        readonly Queue<T> waiting = new Queue<T>();

        StateMachine(MonoBehaviour owner)
        {
            this.owner = owner;
            foreach (T s in Enum.GetValues(typeof(T))) names[s] = s.ToString();
        }

        /// <summary>Makes a machine for the owner; no state is entered until the first ChangeState.</summary>
        public static StateMachine<T> Initialize(MonoBehaviour owner)
        {
            if (owner == null) throw new ArgumentNullException(nameof(owner));
            StateMachine<T> machine = new StateMachine<T>(owner);
            StateMachineRunner.Add(machine);
            return machine;
        }

        /// <summary>The current state (the enum's default value before the first ChangeState).</summary>
        public T State => current;

        public void ChangeState(T newState) { ChangeState(newState, StateTransition.Safe); }

        public void ChangeState(T newState, StateTransition transitionMode)
        {
            if (InTransition)
            {
                if (transitionMode == StateTransition.Safe) { waiting.Enqueue(newState); return; }
                Transition running = transition;
                transition = null;
                waiting.Clear();
                if (running.coroutine != null) owner.StopCoroutine(running.coroutine);
            }
            Change(newState);
        }

        bool InTransition
        {
            get
            {
                // A transition coroutine stopped from outside (owner disabled, StopAllCoroutines)
                // counts as ended.
                if (transition != null && transition.coroutine != null && transition.coroutine.done) EndTransition();
                return transition != null;
            }
        }

        void Change(T next)
        {
            if (hasState) Call(current, "_Exit");
            current = next;
            hasState = true;
            if (Call(next, "_Enter") is IEnumerator enter) StartTransition(enter);
        }

        void StartTransition(IEnumerator routine)
        {
            Transition t = new Transition();
            transition = t;
            Coroutine c = owner.StartCoroutine(Run(t, routine));
            // The routine may have ended inside StartCoroutine already.
            if (transition == t) t.coroutine = c;
        }

        IEnumerator Run(Transition t, IEnumerator routine)
        {
            yield return routine;
            if (transition == t) EndTransition();
        }

        void EndTransition()
        {
            transition = null;
            if (waiting.Count > 0) ChangeState(waiting.Dequeue(), StateTransition.Safe);
        }

        object Call(T state, string suffix) => owner ? Host.Send(owner, names[state] + suffix) : null;

        // ---- driven by StateMachineRunner ----
        bool StateMachineRunner.IMachine.Alive => owner;

        void StateMachineRunner.IMachine.Tick()
        {
            if (!hasState || !owner.started || !owner.enabled || !owner.gameObject.activeInHierarchy) return;
            if (InTransition) return;
            Call(current, "_Update");
        }

        sealed class Transition
        {
            public Coroutine coroutine;
        }
    }

    /// <summary>Runs every live machine's _Update once a frame, after all Update calls.</summary>
    internal static class StateMachineRunner
    {
        internal interface IMachine
        {
            bool Alive { get; }
            void Tick();
        }

        static readonly List<IMachine> machines = new List<IMachine>();

        static StateMachineRunner()
        {
            Host.AfterUpdate += Tick;
            Host.OnReset += machines.Clear;
        }

        internal static void Add(IMachine machine) { machines.Add(machine); }

        static void Tick()
        {
            machines.RemoveAll(m => !m.Alive);
            foreach (IMachine m in machines.ToArray())
                if (m.Alive) m.Tick();
        }
    }
}
