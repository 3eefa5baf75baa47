/*
 * Runs the on-screen comm box. Dialogs are built from numbered localized sentence keys, queued by
 * priority and shown one at a time through a status machine: closed, opening, opened, closing,
 * interrupted and paused. pop decides whether a new dialog interrupts, waits in the queue or is
 * dropped. update advances a timer by a fixed 0.03 per call, fades the box in, shows each sentence
 * until its duration has passed and no voice clip is playing, then fades out and takes the next
 * queued dialog. The head of _dialogQueue is the dialog being shown, and it is removed only when
 * closing finishes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

namespace Transcripted.gui
{
    /// <summary>
    /// One line of a comm: its text, how long it stays up, the portrait clip name and the voice
    /// clip path under Main.VOICE_COMS_DIR.
    /// </summary>
    public class ComSentence
    {
        public String text;
        public float duration;
        public String portrait;
        public String soundPath;

        public ComSentence (String p_text, float p_duration, String p_portrait, String p_soundPath = "")
        {
            text = p_text;
            duration = p_duration;
            portrait = p_portrait;
            soundPath = p_soundPath;
        }
    }

    public class ComDialog
    {
        public String ID;
        public ComSentence[] sentences;
        public int priority;

        public ComDialog(String p_id, int p_priority = 3)
        {
            ID = p_id;
            priority = p_priority;
            // Counts consecutive localized keys ID_SENTENCE_01, _02 and so on, stopping at the
            // first missing one. Numbers below 10 are zero-padded, so the eleventh key is
            // ID_SENTENCE_11. With keys 01 to 03 present, j ends at 3.
            int i = 1;
            int j = 0;
            String searchId = p_id + "_SENTENCE_" + (i < 10 ? "0" + i : i.ToString());
            while (LocalizationManager.instance.comTexts.ContainsKey(searchId))
            {
                i++;
                j++;
                searchId = p_id + "_SENTENCE_" + (i < 10 ? "0" + i : i.ToString());
            }

            sentences = new ComSentence[j];
            i = 1;
            while (i <= j)
            {
                String id = p_id + "_SENTENCE_" + (i < 10 ? "0" + i : i.ToString());
                // Each counted key must also exist in the audio duration, portrait and audio path
                // dictionaries, which are indexed here without a check.
                sentences[i - 1] = new ComSentence(LocalizationManager.instance.comTexts[id], LocalizationManager.instance.comAudioDurations[id], LocalizationManager.instance.comClipPortrait[id], LocalizationManager.instance.comAudioPaths[id]);
                i++;
            }
        }
    }


    public class ComManager
    {
        /// <summary>
        /// These durations are in the units of _timeCount, which update advances by 0.03 per call,
        /// so 0.3 spans ten calls.
        /// </summary>
        public static float openingDuration = 0.3f;
        public static float closingDuration = 0.3f;
        public static float interruptDuration = 0.2f;

        public ComManager()
        {
            _dialogQueue = new List<ComDialog>();

            _background = new UIComponent();
            _background.init("dialog_bg");
            UIDisplayList.addChild(_background);

            _dialogTF = new TextField();
            _dialogTF.init("dialogTF", 600, 136, Vector2.zero);
            _dialogTF.setFont(AssetManager.instance.orathorFont_28);

            if (Main.IS_CYRILLIC)
            {
                _dialogTF.charSpacing = -2;
            }
            else
            {
                _dialogTF.charSpacing = -3;
            }

            _dialogTF.align = Align.TOP;
            _dialogTF.text = "";
            _dialogTF.x = -290;
            _dialogTF.y = -25;
            _background.addChild(_dialogTF);
            _dialogTF.z = -1;

            _portrait = new UIComponent();
            _portrait.x = -358;
            _portrait.y = -28;
            _background.addChild(_portrait);
            _portrait.z = -1;

            _status = ComStatus.CLOSED;
            _background.isVisible = false;
        }

        /// <summary>
        /// Priority 1 interrupts whatever is queued, and priority 2 is always appended. Any other
        /// priority is accepted only when the queue is empty and is dropped otherwise. pop defaults
        /// to priority 1, while the ComDialog constructor alone defaults to 3.
        /// </summary>
        public void pop(String p_id, int p_priority = 1)
        {
            ComDialog dialog = new ComDialog(p_id, p_priority);

            if (dialog.priority == 1 && _dialogQueue.Count > 0)
            {
                interrupt(dialog); ;
                return;
            }
            else if (dialog.priority == 2 || _dialogQueue.Count == 0)
            {
                _dialogQueue.Add(dialog);
            }
            else
            {
                return;
            }

            // A dialog appended behind another one waits; update starts it from the CLOSED state
            // once the dialog ahead has closed.
            if (_dialogQueue.Count > 1) return;

            _currentComDialog = dialog;
            _initPop();
        }

        /// <summary>
        /// Loads the first sentence with the box transparent and the text hidden; update's opening
        /// branch then fades the box in.
        /// </summary>
        private void _initPop()
        {
            ComSentence sentence = _currentComDialog.sentences[0];

            _background.isVisible = true;
            _background.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2f;
            // Centres the box horizontally and rests its bottom edge on the bottom of the clamped
            // app area.
            _background.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution - _background.height / 2;
            _background.alpha = 0;

            _portrait.init(sentence.portrait);
            _portrait.alpha = 0;

            _dialogTF.isVisible = false;
            _dialogTF.text = sentence.text;

            _sentenceCount = 0;
            _timeCount = 0;

            _status = ComStatus.IS_OPENING;
        }

        private void playCurrentSentence()
        {
            ComSentence sentence = _currentComDialog.sentences[_sentenceCount];

            _portrait.init(sentence.portrait);
            _dialogTF.text = sentence.text;
            AudioClip aClip = Resources.Load(Main.VOICE_COMS_DIR + "/" + sentence.soundPath) as AudioClip;
            if (aClip != null)
            {
                Main.ROOT.soundManager.playDialog(aClip);
            }
        }

        public void update()
        {
            // All timing below counts calls, not frame delta: each state adds a fixed 0.03 to
            // _timeCount.
            if (_status == ComStatus.PAUSED) return;

            if (_status == ComStatus.INTERRUPTED)
            {
                // After an interrupt, the static runs for about seven calls (0.2 / 0.03) before
                // sentence 0 starts.
                _timeCount += 0.03f;
                if (_timeCount >= interruptDuration)
                {
                    _timeCount = 0;
                    _sentenceCount = 0;
                    _dialogTF.isVisible = true;
                    playCurrentSentence();
                    _status = ComStatus.OPENED;
                }

                return;
            }


            // The queue head stays in place until closing ends, so at this point it is the next
            // dialog to show.
            if (_status == ComStatus.CLOSED)
            {
                if (_dialogQueue.Count > 0)
                {
                    _currentComDialog = _dialogQueue[0];
                    _initPop();
                }

                return;
            }

            if (_status == ComStatus.IS_OPENING)
            {
                _timeCount += 0.03f;
                _background.alpha = Mathf.Lerp(0, 1, _timeCount / openingDuration);
                _portrait.alpha = _background.alpha;

                // For priorities 1 and 2, fadeDialogTo(0.25) is called again on every opening
                // step.
                if (_currentComDialog.priority < 3)
                {
                    Main.ROOT.soundManager.fadeDialogTo(0.25f, openingDuration);
                }

                if (_timeCount >= openingDuration)
                {
                    _timeCount = 0;
                    _dialogTF.isVisible = true;
                    _status = ComStatus.OPENED;
                    playCurrentSentence();
                }

                return;
            }

            if (_status == ComStatus.IS_CLOSING)
            {
                _timeCount += 0.03f;
                _background.alpha = Mathf.Lerp(1, 0, _timeCount / closingDuration);
                _portrait.alpha = _background.alpha;
                if (_timeCount >= closingDuration)
                {
                    // This is the only place a finished dialog leaves the queue, which lets pop's
                    // count tell whether something is on screen.
                    if (_dialogQueue.Count > 0) _dialogQueue.RemoveAt(0);
                    _currentComDialog = null;
                    _timeCount = 0;
                    _background.isVisible = false;
                    _portrait.isVisible = false;
                    _status = ComStatus.CLOSED;
                }

                return;
            }

            // Reached only in the OPENED state; closing waits until no voice clip is playing.
            if (_currentComDialog == null || _sentenceCount >= _currentComDialog.sentences.Length)
            {
                if (!Main.ROOT.soundManager.isDialogPlaying)
                {
                    close();
                }

                return;
            }


            ComSentence sentence = _currentComDialog.sentences[_sentenceCount];

            _timeCount += 0.03f;
            // A sentence advances only when its duration has elapsed and no voice clip is still
            // playing, so a long clip keeps it on screen.
            if (_timeCount >= sentence.duration && !Main.ROOT.soundManager.isDialogPlaying)
            {
                _timeCount = 0;
                _sentenceCount++;
                if (_sentenceCount >= _currentComDialog.sentences.Length)
                {
                    if (!Main.ROOT.soundManager.isDialogPlaying)
                    {
                        close();
                    }
                    return;
                }

                playCurrentSentence();
            }
        }

        /// <summary>
        /// Starts the fade-out; update's closing branch finishes it and removes the queue head.
        /// </summary>
        public void close()
        {
            _status = ComStatus.IS_CLOSING;
            _dialogTF.isVisible = false;

            // Restores the sound level only when no other dialog is waiting; the priority has to
            // be read before _currentComDialog is cleared below.
            if (_dialogQueue.Count == 1 && _currentComDialog.priority < 3)
            {
                Main.ROOT.soundManager.fadeDialogTo(1.0f, closingDuration);
            }

            _currentComDialog = null;
            _sentenceCount = 0;
            _timeCount = 0;
        }

        /// <summary>
        /// Replaces the whole queue with the new dialog and shows the box at full opacity at once,
        /// skipping the opening fade while static plays. update's INTERRUPTED branch then starts
        /// the dialog's first sentence.
        /// </summary>
        public void interrupt(ComDialog p_newDialog)
        {
            _dialogQueue.Clear();
            _dialogQueue.Add(p_newDialog);
            _currentComDialog = p_newDialog;

            _status = ComStatus.INTERRUPTED;
            _dialogTF.isVisible = false;
            _background.init("dialog_bg");
            if (_background.graphics != null)
            {
                _background.alpha = 1;
            }
            _background.x = Main.ROOT.appMarginH + Main.ROOT.appWidthClampedForLowResolution / 2f;
            _background.y = Main.ROOT.appMarginV + Main.ROOT.appHeightClampedForLowResolution - _background.height / 2;

            _portrait.init("portrait_interrupt");
            if (_portrait.graphics != null)
            {
                _portrait.alpha = 1;
            }
            Main.ROOT.soundManager.clearDialog();
            Main.ROOT.soundManager.playStatics();

            _sentenceCount = 0;
            _timeCount = 0;
        }

        /// <summary>
        /// Resets to CLOSED at once, with no closing fade and no sound-level restore.
        /// </summary>
        public void clear()
        {
            _dialogQueue.Clear();
            _currentComDialog = null;
            _status = ComStatus.CLOSED;
            _dialogTF.isVisible = false;
            _background.isVisible = false;

            Main.ROOT.soundManager.clearDialog();

            _sentenceCount = 0;
            _timeCount = 0;
        }

        private UIComponent _background;
        private TextField _dialogTF;
        private UIComponent _portrait;

        private ComDialog _currentComDialog;
        /// <summary>
        /// Index into _currentComDialog.sentences of the sentence on screen.
        /// </summary>
        private int _sentenceCount;
        private float _timeCount;
        private List<ComDialog> _dialogQueue;

        private ComStatus _status;
        /// <summary>
        /// State to return to on resume; it is reset to CLOSED after resuming.
        /// </summary>
        private ComStatus _pausedSatus;

        public void pauseDialog()
        {
            // A second pause is refused, so the state saved by the first pause is kept.
            if (_status == ComStatus.CLOSED || _status == ComStatus.PAUSED) return;

            _pausedSatus = _status;
            _status = ComStatus.PAUSED;
            _dialogTF.isVisible = false;
            _background.isVisible = false;

            Main.ROOT.soundManager.pauseDialog();
        }

        public void resumeDialog()
        {
            if (_status != ComStatus.PAUSED) return;

            _status = _pausedSatus;
            _pausedSatus = ComStatus.CLOSED;
            // The text field is shown again only for OPENED and INTERRUPTED; the background and
            // portrait are shown again for every restored state.
            if (_status == ComStatus.OPENED || _status == ComStatus.INTERRUPTED) _dialogTF.isVisible = true;
            _background.isVisible = true;
            _portrait.isVisible = true;

            Main.ROOT.soundManager.resumeDialog();
        }
    }
}
