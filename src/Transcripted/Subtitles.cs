/*
 * A timed subtitle track. Each line is added by id, with its text and start/end timestamps taken
 * from LocalizationManager. update(delta) advances an internal clock and walks the lines strictly
 * in the order they were added, moving the index forward one line at a time. The returned
 * SUB_STATE tells the caller to show new text (NEED_UPDATE), clear it (ALREADY_OFF), leave it
 * (NO_UPDATE), or that there is nothing left to show (NO_SUB).
 */
using UnityEngine;
using System.Collections.Generic;

namespace Transcripted
{
    public class Subtitles
    {
        public class SubLine
        {
            public string text;
            public float timeCount;
            public float startTS;
            public float endTS;
            public bool isOver;

            public SubLine(string p_textId, float p_startTS, float p_endTS)
            {
                this.text = LocalizationManager.instance.subTexts[p_textId];

                this.startTS = p_startTS;
                this.endTS = p_endTS;

                this.timeCount = 0.0f;

                this.isOver = false;
            }

            /// <summary>
            /// Latches isOver once the clock reaches endTS. After that, later calls do nothing.
            /// </summary>
            public void update(float p_currentTS)
            {
                if (this.isOver) return;

                if (p_currentTS >= this.endTS)
                {
                    this.isOver = true;
                }
            }
        }

        public float currentTS;
        public float totalDuration;

        List<SubLine> lines;

        int _currentSubLineIndex;
        SubLine _currentSubLine;
        private int _lastUpdatedIndex = -1;

        public string currentText;
        internal SUB_STATE lastState;
        public Subtitles()
        {
            lines = new List<SubLine>();

            _currentSubLineIndex = 0;
            _currentSubLine = null;


            currentText = "";

            currentTS = 0.0f;


            lastState = SUB_STATE.NO_SUB;
        }

        public void addLine(string p_textId)
        {
            lines.Add(new SubLine(p_textId, LocalizationManager.instance.subStartTS[p_textId], LocalizationManager.instance.subEndTS[p_textId]));
        }

        bool updateCurrentText(float p_currentTS)
        {
            _currentSubLine = lines[_currentSubLineIndex];

            if (_currentSubLine.startTS <= p_currentTS)
            {
                if (_currentSubLineIndex != this._lastUpdatedIndex || _currentSubLine.text != this.currentText)
                {
                    _lastUpdatedIndex = _currentSubLineIndex;
					this.currentText = _currentSubLine.text;
					return true;
                }
            }

            _lastUpdatedIndex = _currentSubLineIndex;
            if (_currentSubLineIndex == 0)
            {
                _currentSubLine = null;

            }

			return false;
        }

        internal SUB_STATE update(float p_deltaTime)
        {
            if(this.lines.Count == 0)
            {
                this.lastState = SUB_STATE.NO_SUB;
                return this.lastState;
            }

            if (_currentSubLineIndex >= this.lines.Count) //we reached the end of this bloc.
            {
                this.lastState = SUB_STATE.NO_SUB;
                return this.lastState;
            }
            this.currentTS += p_deltaTime;

            //if there is no subtitles yet, check if a new one should pop up
            if (_currentSubLine == null)
            {
                this.lastState = updateCurrentText(this.currentTS) ? SUB_STATE.NEED_UPDATE : SUB_STATE.NO_UPDATE; 

                return this.lastState  ;
            }
                _currentSubLine.update(this.currentTS);
            if (_currentSubLine.isOver)
            {
                _currentSubLineIndex++; //if the line is over, increase the current index;
                if (_currentSubLineIndex >= this.lines.Count) //we reached the end of this bloc.
                {
                    this.lastState = SUB_STATE.NO_SUB; 

                    return this.lastState;
                }

                // If the next line has not started yet, ALREADY_OFF tells the caller to clear the
                // old text. Later calls then poll through the ALREADY_OFF branch until this line
                // starts.
                this.lastState = updateCurrentText(this.currentTS) ? SUB_STATE.NEED_UPDATE : SUB_STATE.ALREADY_OFF;

                return this.lastState;            
            }
            else
            {
                if (this.lastState == SUB_STATE.ALREADY_OFF) //if sub are not displayed
                {
                    this.lastState = updateCurrentText(this.currentTS) ? SUB_STATE.NEED_UPDATE : SUB_STATE.ALREADY_OFF; 
                   

                    return this.lastState;
                }
            }
            
            this.lastState = SUB_STATE.NO_UPDATE;
            return this.lastState;
        }


    }
}
