/*
 * Tracks how long each named state has been active, keeping the last span and running total per
 * state. One state is current at a time, starting as the empty string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DevilDash {
public class SwitchableTimer {
    string currentState = string.Empty;
    Dictionary<string, TimeInfo> states = new Dictionary<string, TimeInfo>();

    private class TimeInfo {
        public float total;
        public float last;
        public float lastStart;
    }

    public bool IsInState(string state) {
        return currentState.Equals(state);
    }

    public float LastDuration(string state) {
        TimeInfo ti;
        if (states.TryGetValue(state, out ti) == false) return 0;

        // While the state is current, its last span is measured live from its start.
        return IsInState(state) ? Time.time - ti.lastStart : ti.last;
    }

    public float TotalDuration(string state) {
        TimeInfo ti;
        if (states.TryGetValue(state, out ti) == false) return 0;

        // Example: a total of 3 seconds plus 2 seconds in the current span gives 5.
        return IsInState(state) ? ti.total + LastDuration(state) : ti.total;
    }

    public bool Switch(string state) {
        if (IsInState(state)) return false; // No state changed
        TimeInfo outgoing;
        // Closes the outgoing state's span before switching; the initial empty state has no entry
        // unless it was switched to, so it is skipped.
        if (states.TryGetValue(this.currentState, out outgoing)) {
            outgoing.last = LastDuration(this.currentState);
            outgoing.total += outgoing.last;
        }
        this.currentState = state;
        if (!states.ContainsKey(state)) {
            // A new state starts with zero total and zero last span.
            states[state] = new TimeInfo {
                lastStart = Time.time,
            };
        } else {
            states[state].lastStart = Time.time;
        }
        return true; // State changed
    }
    public void Reset() {
        // Clears times and the current state, so any state can be entered on a later Switch.
        states.Clear();
        currentState = string.Empty;
    }


}

}
