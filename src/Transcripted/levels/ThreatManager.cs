/*
 * Tracks a threat value that climbs toward an ordered list of thresholds and drives the round
 * gauge, threat flare and level label through GUIManager. Adding the first trigger enables the
 * manager. When update() finds the value at the current threshold, it raises the level, fires that
 * trigger's callback, animates the flare, holds for the trigger's delay, then zeroes the value and
 * moves to the next trigger. Every timer advances by a fixed 0.03 per update() call, so timing
 * depends on how often update() is called.
 */
using Transcripted.gui;
using ZentaLix.Display;

using UnityEngine;
using System.Collections.Generic;

namespace Transcripted.levels {
    public class ThreatManager {
        public static Color flareStartColor = new Color(0.5f, 0.5f, 0.5f,1);
        /// <summary>
        /// One threshold: value is the threat needed, threatEvent receives the new threat level,
        /// and delay is the hold, counted in 0.03 steps of update(), before the value resets.
        /// </summary>
        class ThreatTrigger {
            public int value;
            public threatDelegate threatEvent;
            public float delay;
            public ThreatTrigger(int p_value, threatDelegate p_threatEvent, float p_delay) {
                // A zero delay is only reported in debug builds; it is still stored, and update()
                // then skips the hold entirely.
                if (p_delay == 0 && global::UnityEngine.Debug.isDebugBuild) {
                    global::UnityEngine.Debug.LogError("delay can't be 0");
                }
                value = p_value;
                threatEvent = p_threatEvent;
                delay = p_delay;
            }
        }

        public const float flarePopDuration = 0.5f;
        public const float flareDepopDuration = 0.5f;
        /// <summary>
        /// Subtracted from the threat value on each update() call while the value is below the
        /// current threshold.
        /// </summary>
        public float decreaseThreatValue;
        float _currentThreatValue;
        public float currentThreatValue {
            get { return _currentThreatValue; }
            set {
                if (_triggers.Count == 0) {
                    return;
                }

                // With noThreatGain set, only decreases go through, so the reset to 0 in update()
                // still works.
                if (noThreatGain && value > _currentThreatValue) {
                    return;
                }

                if (_currentTriggerIndex >= _triggers.Count) {
                    return;
                }

                // Clamped between 0 and the current threshold, e.g. with threshold 100, 120 stores
                // 100 and -5 stores 0, so the >= test in update() fires exactly at the cap.
                _currentThreatValue = value < 0f ? 0f : value > _triggers[_currentTriggerIndex].value ? _triggers[_currentTriggerIndex].value : value;

                GUIManager.instance.threatRoundGauge.currentValue = _currentThreatValue;

            }
        }
        public static Color flareEndColor = new Color(0.4f, 0.2f, 0, 1);
        public bool noThreatGain;

        bool _isActive;
        public bool isActive {
            get { return _isActive; }
        }

        List<ThreatTrigger> _triggers;
        int _currentTriggerIndex;
        int _currentThreatLevel;


        /// <summary>
        /// Counts the post-threshold hold up to the trigger's delay; any nonzero value means the
        /// hold is in progress.
        /// </summary>
        float _triggerDelayCount;
        /// <summary>
        /// Progress of the flare animation, from 0 to flareDepopDuration, reused for both the pop
        /// and the fade-out.
        /// </summary>
        float _fadeflareCount;




        #region public accessors

        public bool isThreatFlareActive {
            get { return _triggerDelayCount > 0; }
        }

        public int currentThreatLevel {
            get { return _currentThreatLevel; }
        }

        #endregion


        public ThreatManager() {
            _triggers = new List<ThreatTrigger>();
            _currentTriggerIndex = 0;
            _triggerDelayCount = 0;
            _currentThreatLevel = 0;
            decreaseThreatValue = 0;
            _fadeflareCount = 0;
        }

        /// <summary>
        /// The first trigger added while inactive turns the manager on and shows level 0; later
        /// ones queue behind it.
        /// </summary>
        internal void addThreatTrigger(int p_value, threatDelegate p_threatEvent = null, float p_delay = flarePopDuration) {
            if (p_threatEvent == null) {
                p_threatEvent = defaultThreatDelegate;
            }

            _triggers.Add(new ThreatTrigger(p_value, p_threatEvent, p_delay));

            if (!_isActive) {
                enable();

                GUIManager.instance.threat_level.gotoAndStop("@0");
            }
        }

        void defaultThreatDelegate(int p_threatLevel) {
            if (global::UnityEngine.Debug.isDebugBuild) {
                global::UnityEngine.Debug.LogWarning("Threat Level : " + p_threatLevel + " // Default Delegate");
            }
        }

        /// <summary>
        /// Reads the trigger at the current index, so at least one trigger must exist before this
        /// is called.
        /// </summary>
        public void enable() {
            _isActive = true;
            GUIManager.instance.threatRoundGauge.maxValue = _triggers[_currentTriggerIndex].value;
            GUIManager.instance.threatRoundGauge.currentValue = _currentThreatValue;
            GUIManager.instance.threatRoundGauge.isVisible = true;
        }

        public void disable() {
            // Goes through the setter, which clamps the value and updates the gauge, but the
            // setter ignores the write when no triggers exist.
            currentThreatValue = 0;
            _triggerDelayCount = 0;
            _isActive = false;
            GUIManager.instance.threatRoundGauge.isVisible = false;
        }

        internal void update() {
            if (!_isActive || _currentTriggerIndex >= _triggers.Count) {
                return;
            }

            ThreatTrigger trigger = _triggers[_currentTriggerIndex];
            if (currentThreatValue >= trigger.value) {
                // The hidden flare marks the first call at the threshold, so the level rises and
                // the callback fires once per crossing, not on every call.
                if (!GUIManager.instance.threat_flare.isVisible) {
                    GUIManager.instance.threat_flare.isVisible = true;
                    GUIManager.instance.threat_flare.setScale(2);
                    _fadeflareCount = 0;

                    _currentThreatLevel++;
                    trigger.threatEvent(_currentThreatLevel);
                    // Levels 1 to 9 get their own label frame; 10 and above share "@9+".
                    if (_currentThreatLevel < 10) {
                        GUIManager.instance.threat_level.gotoAndStop("@" + _currentThreatLevel);
                    }
                    else {
                        GUIManager.instance.threat_level.gotoAndStop("@9+");
                    }
                    
                }
                // Scale falls from 2 to 1 while the colour blends from start to end; with 0.5 this
                // takes 17 calls, the last one clamped from 0.51 to 0.5.
                if (_fadeflareCount < flareDepopDuration) {
                    _fadeflareCount += 0.03f;
                    if (_fadeflareCount > flareDepopDuration) {
                        _fadeflareCount = flareDepopDuration;
                    }

                    GUIManager.instance.threat_flare.setScale((1.0f - _fadeflareCount / flareDepopDuration) + 1);
                    GUIManager.instance.threat_flare.color = Color.Lerp(flareStartColor, flareEndColor, _fadeflareCount / flareDepopDuration);
                    
                }

                // Holds here until the delay elapses: the default 0.5 needs 17 increments, so the
                // reset runs on the 18th call.
                if (_triggerDelayCount < trigger.delay) {
                    _triggerDelayCount += 0.03f;

                    return;
                }

                _triggerDelayCount = 0;
                currentThreatValue = 0;

                // Advances only while another trigger follows; after the last one, the same
                // threshold repeats and keeps raising the level.
                if (_currentTriggerIndex + 1 < _triggers.Count) {
                    _currentTriggerIndex++;
                    GUIManager.instance.threatRoundGauge.maxValue = _triggers[_currentTriggerIndex].value;
                }

                _fadeflareCount = 0;
            }
            else {
                // Below the threshold, the value decays and a still-visible flare fades from the
                // end colour to transparent, then is hidden with its start colour restored.
                currentThreatValue -= decreaseThreatValue;
                if (GUIManager.instance.threat_flare.isVisible && GUIManager.instance.threat_flare.color != Color.black) {
                    if (_fadeflareCount < flareDepopDuration) {
                        _fadeflareCount += 0.03f;

                        if (_fadeflareCount >= flareDepopDuration) {
                            GUIManager.instance.threat_flare.color = flareStartColor;
                            GUIManager.instance.threat_flare.isVisible = false;
                        }
                        else {
                            GUIManager.instance.threat_flare.color = Color.Lerp(flareEndColor, new Color(0, 0, 0,0), _fadeflareCount / flareDepopDuration);
                        }
                    }
                }
            }
        }
    }
}
