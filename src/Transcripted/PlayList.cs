/*
 * Holds an ordered list of music tracks and plays them through the shared sound manager. play()
 * makes this list the active one and starts track 0. update() is polled repeatedly and starts the
 * next track whenever the music channel has stopped. play() and update() do nothing while the
 * music channel is null or music is off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Transcripted
{
    public class PlayList
    {
        private int _currentTrackIndex;

        private List<SoundTrackEnum> _trackList;

        public PlayList()
        {
			_trackList = new List<SoundTrackEnum> ();
        }

		public PlayList(List<SoundTrackEnum> p_trackList)
		{
			_trackList = p_trackList;
		}

		public void addTrack(SoundTrackEnum p_track)
		{
			_trackList.Add (p_track);
		}

		public void shuffle()
		{
			// Each pass moves one randomly chosen remaining track across. A list handed to the
			// constructor is left empty afterwards.
			List<SoundTrackEnum> m_mixedTrack = new List<SoundTrackEnum>();
			while (_trackList.Count > 0) {
				int m_ndx = UnityEngine.Random.Range(0, _trackList.Count);

				m_mixedTrack.Add(_trackList[m_ndx]);
				_trackList.RemoveAt(m_ndx);
			}

			_trackList = m_mixedTrack;
		}

		public void play()
		{
			if (Main.ROOT.soundManager.music_channel == null || Main.ROOT.soundManager.isMusicOn == false)
				return;
			if (Main.ROOT.soundManager.isActivePlayList (this) == false) {
				Main.ROOT.soundManager.loadPlayList(this);
				// Checked again because loadPlayList may not make this list active; the index is
				// only reset and a track started when it did.
				if (Main.ROOT.soundManager.isActivePlayList (this) == true) {
					_currentTrackIndex = 0;
					Main.ROOT.soundManager.playtrack (_trackList [_currentTrackIndex]);
				}
			}
		}

		public void update()
		{
			if (Main.ROOT.soundManager.music_channel == null || Main.ROOT.soundManager.isMusicOn == false)
				return;
			if (Main.ROOT.soundManager.isActivePlayList (this) == true && !Main.ROOT.soundManager.music_channel.isPlaying) {
				// The index wraps to the start: with three tracks it runs 0, 1, 2, 0.
				_currentTrackIndex = (_currentTrackIndex + 1) % _trackList.Count;
				Main.ROOT.soundManager.playtrack (_trackList [_currentTrackIndex]);
			}
		}

		public void clear ()
		{
			_currentTrackIndex = 0;
			if (Main.ROOT.soundManager.music_channel != null && Main.ROOT.soundManager.music_channel.isPlaying && Main.ROOT.soundManager.isActivePlayList (this))
				Main.ROOT.soundManager.music_channel.Stop ();

		}
    }
}
