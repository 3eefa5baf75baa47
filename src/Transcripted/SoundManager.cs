/*
 * Central audio hub: the constructor preloads every effect clip, sorts one-shot effects into six
 * SoundFXChannel groups, and creates three AudioSources through the camera manager for a looping
 * spray, the music and dialog. Music comes from shared static PlayList instances: loadPlayList
 * fades the current music out and swaps in the new list from the fade's completion callback. The
 * owner must call updateMusic once per frame. It advances two fade factors that multiply the music
 * volume, updates the active playlist and every channel, and decays the spray unless playSpray ran
 * since the last update. It also keeps dialog at the louder of the music and sound settings, with
 * a floor of 0.15. Volume levels are integers scaled by 0.2, so level 5 gives full scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Transcripted
{
	public class SoundManager
	{
		/// <summary>
		/// First factor of the music volume: the constructor copies it into _music_volume and onto
		/// the music channel, so with level 5 and both fade factors at 1 the music plays at 0.8 * 5
		/// * 0.2 = 0.8.
		/// </summary>
		public static float INGAME_MUSIC_VOLUME_BASE = 0.8f;

		public static float INGAME_MUSIC_VOLUME_DIALOG = 0.2f;

		/// <summary>
		/// Shared static playlists. isActivePlayList and isNextPlayList compare by reference, so
		/// callers must pass these same instances, and any state a PlayList keeps is shared by
		/// every SoundManager.
		/// </summary>
		public static PlayList menuPlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.BEYOND_THE_BLUE,
			SoundTrackEnum.BARREN_LAND,
			SoundTrackEnum.DOC_DRONE5
		});

		public static PlayList chapter1PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.DOC_DRONE,
			SoundTrackEnum.UNDER_SURVEILLANCE,
			SoundTrackEnum.UNDERTONE
		});

		public static PlayList chapter2PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.DOC_DRONE,
			SoundTrackEnum.UNDER_SURVEILLANCE,
			SoundTrackEnum.LOST_GARDEN
		});

		public static PlayList chapter2PlayList2 = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.DOC_DRONE,
			SoundTrackEnum.TREPIDATION,
			SoundTrackEnum.UNDERTONE,
			SoundTrackEnum.LOST_GARDEN
		});

		public static PlayList chapter2PlayList3 = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.LOST_GARDEN,
			SoundTrackEnum.WATERFALL,
			SoundTrackEnum.UNDER_SURVEILLANCE,
			SoundTrackEnum.UNDERTONE
		});

		public static PlayList chapter3PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.UNDER_SURVEILLANCE,
			SoundTrackEnum.LOST_GARDEN,
			SoundTrackEnum.TREPIDATION,
			SoundTrackEnum.WATERFALL
		});

		public static PlayList chapter4PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.DOC_DRONE,
			SoundTrackEnum.LOST_GARDEN,
			SoundTrackEnum.WATERFALL,
			SoundTrackEnum.AMAZON
		});

		public static PlayList chapter4PlayList2 = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.UNDERTONE,
			SoundTrackEnum.LOST_GARDEN,
			SoundTrackEnum.WATERFALL,
			SoundTrackEnum.AMAZON
		});

		public static PlayList chapter4PlayList3 = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.LOST_GARDEN,
			SoundTrackEnum.WATERFALL,
			SoundTrackEnum.AMAZON,
			SoundTrackEnum.DESIGNED_FOR_LIFE
		});

		public static PlayList chapter5PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.SURVIVOR,
			SoundTrackEnum.AMAZON,
			SoundTrackEnum.DESIGNED_FOR_LIFE
		});

		/// <summary>
		/// Each boss list holds a single track.
		/// </summary>
		public static PlayList boss1PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.SPHERE
		});

		public static PlayList boss2PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.CONSPIRACY
		});

		public static PlayList boss3PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.BLACK_OUT
		});

		public static PlayList boss4PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.HANGER
		});

		public static PlayList boss5PlayList = new PlayList(new List<SoundTrackEnum>
		{
			SoundTrackEnum.UNDERWORLD
		});

		/// <summary>
		/// Playlist whose update is called from updateMusic. loadPlayList sets it directly when no
		/// music is playing; otherwise fadeToNextPlayList replaces it once the fade-out completes.
		/// </summary>
		private PlayList _activePlayList;

		/// <summary>
		/// Holds the incoming list while a fade-out is pending; fadeToNextPlayList plays it and
		/// sets this back to null.
		/// </summary>
		private PlayList _nextPlayList;

		/// <summary>
		/// Gates playtrack, loadPlayList, fadeToNextPlayList and the music part of updateMusic;
		/// pauseMusic and resumeMusic do not check it.
		/// </summary>
		public bool isMusicOn;

		private float _fadeCount;

		private float _fadeDuration;

		private float _fadeSourceVolume;

		private float _fadeTargetVolume;

		private SimpleDelegate _fadeCallback;

		/// <summary>
		/// Multiplier on the music channel volume, not on the dialog channel. It is driven by
		/// fadeDialogTo and put back to 1 by resetDialogFade.
		/// </summary>
		private float _fadeDialogFactor = 1f;

		/// <summary>
		/// A dialog fade is active while _fadeDialogDuration is above 0; _fadeDialogCount holds the
		/// seconds elapsed toward it.
		/// </summary>
		private float _fadeDialogSource;

		private float _fadeDialogTarget;

		private float _fadeDialogCount;

		private float _fadeDialogDuration;

		private SimpleDelegate _fadeDialogCallback;

		/// <summary>
		/// Second multiplier on the music volume, independent of the dialog factor; the playlist
		/// swap fades it to 0 and back to 1.
		/// </summary>
		private float _fadeMusicFactor = 1f;

		private float _fadeMusicSource;

		private float _fadeMusicTarget;

		private float _fadeMusicCount;

		private float _fadeMusicDuration;

		private SimpleDelegate _fadeMusicCallback;

		private AudioClip click_snd;

		private AudioClip bonus_snd;

		private AudioClip monster_plop_snd;

		private AudioClip nydus_gurgle_snd;

		private AudioClip zuma_pop_snd;

		private AudioClip zuma_collide_snd;

		private AudioClip zuma_launch_snd;

		private AudioClip zuma_grab_snd;

		private AudioClip cube_pick_snd;

		private AudioClip swap_weapon_snd;

		private AudioClip weapon_plasma1;

		private AudioClip weapon_laser1;

		private AudioClip weapon_fail;

		private AudioClip bleep_snd;

		private AudioClip statics_snd;

		private AudioClip damage_statics_snd;

		private AudioClip toxin_cure_snd;

		private AudioClip dna2shield_snd;

		private AudioClip wet_splat_snd;

		private AudioClip power_down_snd;

		private AudioClip hostile_emp_snd;

		private AudioClip explode_gas_snd;

		private AudioClip boss_coming;

		private AudioClip portail_open;

		private AudioClip boss1_charge120f_snd;

		private AudioClip boss1_charge150f_snd;

		private AudioClip boss1_charge180f_snd;

		private AudioClip boss1_dead_snd;

		private AudioClip boss1_gurgling_snd;

		private AudioClip boss1_multiShot_snd;

		private AudioClip boss1_shoot_snd;

		private AudioClip boss2_charging;

		private AudioClip boss2_death_snd;

		private AudioClip boss4_clawCharge_snd;

		private AudioClip boss4_clawDive_snd;

		private AudioClip boss4_shieldUp_snd;

		private AudioClip boss5_death_snd;

		private AudioClip clickUI_invalid_snd;

		private AudioClip clickUI_snd;

		private AudioClip EMP_strike_snd;

		private AudioClip dry_explosion_snd;

		private AudioClip probe_explosion_snd;

		private AudioClip hostile_shoot_snd;

		private AudioClip newHint_snd;

		private AudioClip newMedal_snd;

		private AudioClip objective_snd;

		private AudioClip shield_impact_snd;

		private AudioClip switch_on_snd;

		private AudioClip switch_off_snd;

		private AudioClip virus_impact_snd;

		private AudioClip laserTurret_shoot_snd;

		private AudioClip laserTurret_charge_snd;

		private AudioClip coldSpray_snd;

		private AudioClip menuOpen_snd;

		private AudioClip popUp_loss_snd;

		private AudioClip popUp_win_snd;

		private AudioClip squish1_snd;

		private AudioClip squish2_snd;

		private AudioClip squish3_snd;

		private AudioClip hearBeat_snd;

		private AudioClip missile_boom_snd;

		private AudioClip fullBar_snd;

		/// <summary>
		/// Each effect group has its own SoundFXChannel, advanced every frame in updateMusic and
		/// given its volume by the sound_volume and sound_volume_level setters.
		/// </summary>
		private SoundFXChannel sounds_channel;

		private SoundFXChannel soundsLong_channel;

		private SoundFXChannel weapon_channel;

		private SoundFXChannel puzzle_channel;

		private SoundFXChannel explosion_channel;

		private SoundFXChannel boss_channel;

		/// <summary>
		/// Looping source for the cold spray clip; its volume follows _sprayVolume rather than the
		/// effect-channel formula.
		/// </summary>
		private AudioSource spray_channel;

		/// <summary>
		/// Public, but while music is on updateMusicLevel rewrites its volume whenever the computed
		/// value differs, so outside writes to volume do not last.
		/// </summary>
		public AudioSource music_channel;

		/// <summary>
		/// Non-looping; updateMusic recomputes its volume each frame from the music and sound
		/// settings.
		/// </summary>
		private AudioSource dialog_channel;

		private AudioClip music_BeyondTheBlue;

		private AudioClip music_DocDrone3;

		private AudioClip music_UnderSurveillance;

		private AudioClip music_Undertone;

		/// <summary>
		/// Multiplied with _sound_volume_level and 0.2 to give every effect channel volume; set to
		/// 1 in the constructor.
		/// </summary>
		private float _sound_volume;

		/// <summary>
		/// An int left at 0 by the constructor, so effect channels stay at whatever volume
		/// SoundFXChannel starts with until a setter runs, and the spray stays silent.
		/// </summary>
		private int _sound_volume_level;

		/// <summary>
		/// Set once to 0.8 in the constructor; no member shown changes it afterwards.
		/// </summary>
		private float _music_volume;

		private int _music_volume_level;

		/// <summary>
		/// Spray loudness from 0 to about 1, changed in steps of 0.1 per playSpray call or per
		/// silent frame.
		/// </summary>
		private float _sprayVolume;

		/// <summary>
		/// Set by playSpray and cleared at the end of each updateMusic, so it records whether the
		/// spray was requested since the previous frame.
		/// </summary>
		private bool _sprayWasPlayed;

		/// <summary>
		/// The setter pushes the new value to all six effect channels; the spray source leaves
		/// _sound_volume out and uses only the level.
		/// </summary>
		public float sound_volume
		{
			get
			{
				return this._sound_volume;
			}
			set
			{
				this._sound_volume = value;
				// Example: a value of 1 at level 3 gives 1 * 3 * 0.2 = 0.6 on every effect
				// channel.
				this.sounds_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.weapon_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.puzzle_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.explosion_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.boss_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.soundsLong_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
			}
		}

		/// <summary>
		/// Same formula as sound_volume, recomputed from the new level; level 0 mutes all six
		/// effect channels.
		/// </summary>
		public int sound_volume_level
		{
			get
			{
				return this._sound_volume_level;
			}
			set
			{
				this._sound_volume_level = value;
				this.sounds_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.weapon_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.puzzle_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.explosion_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.boss_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
				this.soundsLong_channel.volume = this._sound_volume * this._sound_volume_level * 0.2f;
			}
		}

		/// <summary>
		/// Writes the music channel volume immediately, without the two fade factors; the next
		/// updateMusicLevel applies them again while music is on.
		/// </summary>
		public int music_volume_level
		{
			get
			{
				return this._music_volume_level;
			}
			set
			{
				this._music_volume_level = value;
				// Example: 0.8 * 4 * 0.2 = 0.64 until a fade factor below 1 takes effect on the
				// next update.
				this.music_channel.volume = this._music_volume * this._music_volume_level * 0.2f;
			}
		}

		/// <summary>
		/// Needs Main.ROOT.camManager to exist, since three sources are attached through it.
		/// Resources.Load returns null for a missing asset and the as cast yields null for a wrong
		/// type, so a bad path leaves that clip field null.
		/// </summary>
		public SoundManager()
		{
			this.click_snd = (Resources.Load("Sound/click_snd") as AudioClip);
			this.bonus_snd = (Resources.Load("Sound/bonus_pick") as AudioClip);
			this.monster_plop_snd = (Resources.Load("Sound/monster_plop") as AudioClip);
			this.nydus_gurgle_snd = (Resources.Load("Sound/nydus_gurgle") as AudioClip);
			this.zuma_pop_snd = (Resources.Load("Sound/ZumaPop") as AudioClip);
			this.zuma_collide_snd = (Resources.Load("Sound/ZumaCollide") as AudioClip);
			this.zuma_launch_snd = (Resources.Load("Sound/ZumaLaunch") as AudioClip);
			this.cube_pick_snd = (Resources.Load("Sound/cube_pick") as AudioClip);
			this.swap_weapon_snd = (Resources.Load("Sound/weapon_swap") as AudioClip);
			this.weapon_plasma1 = (Resources.Load("Sound/weapon_plasma1") as AudioClip);
			this.bleep_snd = (Resources.Load("Sound/bleep") as AudioClip);
			this.weapon_laser1 = (Resources.Load("Sound/weapon_laser1") as AudioClip);
			this.weapon_fail = (Resources.Load("Sound/weapon_fail") as AudioClip);
			this.boss_coming = (Resources.Load("Sound/boss_coming") as AudioClip);
			this.portail_open = (Resources.Load("Sound/portail_open") as AudioClip);
			this.statics_snd = (Resources.Load("Sound/static_noise") as AudioClip);
			this.damage_statics_snd = (Resources.Load("Sound/DamageStatics") as AudioClip);
			this.zuma_grab_snd = (Resources.Load("Sound/ZumaGrab") as AudioClip);
			this.toxin_cure_snd = (Resources.Load("Sound/ToxinCure") as AudioClip);
			this.dna2shield_snd = (Resources.Load("Sound/DNA2Shield") as AudioClip);
			this.power_down_snd = (Resources.Load("Sound/PowerDown") as AudioClip);
			this.wet_splat_snd = (Resources.Load("Sound/WetSplat") as AudioClip);
			this.hostile_emp_snd = (Resources.Load("Sound/HostileEMP") as AudioClip);
			this.explode_gas_snd = (Resources.Load("Sound/ExplodeGas") as AudioClip);
			this.boss1_charge120f_snd = (Resources.Load("Sound/Boss1Charge_120f") as AudioClip);
			this.boss1_charge150f_snd = (Resources.Load("Sound/Boss1Charge_150f") as AudioClip);
			this.boss1_charge180f_snd = (Resources.Load("Sound/Boss1Charge_180f") as AudioClip);
			this.boss1_dead_snd = (Resources.Load("Sound/Boss1Dead") as AudioClip);
			this.boss1_gurgling_snd = (Resources.Load("Sound/Boss1Gurgling") as AudioClip);
			this.boss1_multiShot_snd = (Resources.Load("Sound/Boss1MultiShoot") as AudioClip);
			this.boss1_shoot_snd = (Resources.Load("Sound/Boss1Shoot") as AudioClip);
			this.boss2_charging = (Resources.Load("Sound/Boss2Charging") as AudioClip);
			this.boss2_death_snd = (Resources.Load("Sound/Boss2Death") as AudioClip);
			this.boss4_clawCharge_snd = (Resources.Load("Sound/Boss4ClawCharge") as AudioClip);
			this.boss4_clawDive_snd = (Resources.Load("Sound/Boss4ClawDive") as AudioClip);
			this.boss4_shieldUp_snd = (Resources.Load("Sound/Boss4ShieldUp") as AudioClip);
			this.boss5_death_snd = (Resources.Load("Sound/Boss5Death") as AudioClip);
			this.clickUI_invalid_snd = (Resources.Load("Sound/ClicklUI_invalid") as AudioClip);
			this.clickUI_snd = (Resources.Load("Sound/ClickUI") as AudioClip);
			this.EMP_strike_snd = (Resources.Load("Sound/EMPStrike") as AudioClip);
			this.dry_explosion_snd = (Resources.Load("Sound/EnemyDryExplosion") as AudioClip);
			this.probe_explosion_snd = (Resources.Load("Sound/ExplosionOfTheProbe") as AudioClip);
			this.hostile_shoot_snd = (Resources.Load("Sound/HostileShoot") as AudioClip);
			this.newHint_snd = (Resources.Load("Sound/NewHintAvailable") as AudioClip);
			this.newMedal_snd = (Resources.Load("Sound/NewMedal") as AudioClip);
			this.objective_snd = (Resources.Load("Sound/ObjectiveComplete") as AudioClip);
			this.shield_impact_snd = (Resources.Load("Sound/ShieldImpact") as AudioClip);
			this.switch_on_snd = (Resources.Load("Sound/SwitchActivated") as AudioClip);
			this.switch_off_snd = (Resources.Load("Sound/SwitchReset") as AudioClip);
			this.virus_impact_snd = (Resources.Load("Sound/VirusCubeImpact") as AudioClip);
			this.laserTurret_shoot_snd = (Resources.Load("Sound/LaserTurret_Shoot") as AudioClip);
			this.laserTurret_charge_snd = (Resources.Load("Sound/LaserTurret_Charge") as AudioClip);
			this.missile_boom_snd = (Resources.Load("Sound/MissileBoom") as AudioClip);
			this.fullBar_snd = (Resources.Load("Sound/ChallengeFullBar") as AudioClip);
			this.coldSpray_snd = (Resources.Load("Sound/ColdSpray") as AudioClip);
			this.menuOpen_snd = (Resources.Load("Sound/MenuOpen") as AudioClip);
			this.popUp_loss_snd = (Resources.Load("Sound/PopUpLoss") as AudioClip);
			this.popUp_win_snd = (Resources.Load("Sound/PopUpWin") as AudioClip);
			this.squish1_snd = (Resources.Load("Sound/SquishyImpact1") as AudioClip);
			this.squish2_snd = (Resources.Load("Sound/SquishyImpact2") as AudioClip);
			this.squish3_snd = (Resources.Load("Sound/SquishyImpact3") as AudioClip);
			this.hearBeat_snd = (Resources.Load("Sound/Heartbeat") as AudioClip);
			// Effect channels are created here, but their volumes are only set later by the
			// sound_volume or sound_volume_level setters.
			this.sounds_channel = new SoundFXChannel();
			this.soundsLong_channel = new SoundFXChannel();
			this.weapon_channel = new SoundFXChannel();
			this.puzzle_channel = new SoundFXChannel();
			this.explosion_channel = new SoundFXChannel();
			this.boss_channel = new SoundFXChannel();
			this.spray_channel = Main.ROOT.camManager.addAudioSource(null);
			// The spray clip is assigned once here, so playSpray only needs Play, and Stop in
			// updateMusic.
			this.spray_channel.clip = this.coldSpray_snd;
			this.spray_channel.loop = true;
			this.music_channel = Main.ROOT.camManager.addAudioSource(null);
			// Temporary: the first updateMusicLevel call recomputes the volume, and with
			// _music_volume_level still 0 that result is 0.
			this.music_channel.volume = SoundManager.INGAME_MUSIC_VOLUME_BASE;
			this.dialog_channel = Main.ROOT.camManager.addAudioSource(null);
			this.dialog_channel.loop = false;
			this.isMusicOn = true;
			this._sound_volume = 1f;
			this._music_volume = SoundManager.INGAME_MUSIC_VOLUME_BASE;
			// Spray starts silent; playSpray uses exactly 0 as the cue to start the source.
			this._sprayVolume = 0f;
		}

		/// <summary>
		/// Each play method routes one preloaded clip to a channel group, so its loudness follows
		/// that group's volume; the integer and string arguments go to SoundFXChannel.PlayOneShot
		/// as they stand.
		/// </summary>
		public void playFullBar()
		{
			this.soundsLong_channel.PlayOneShot(this.fullBar_snd, 0, null);
		}

		/// <summary>
		/// Meant to be called every frame the spray is held. Each call raises the volume by 0.1, so
		/// it reaches full after about ten frames. At level 5, the first call gives 0.1 * 5 * 0.2 =
		/// 0.1.
		/// </summary>
		public void playSpray()
		{
			this._sprayWasPlayed = true;
			// Play starts only from silence; at any other volume the loop is already running and
			// only gets louder.
			if (this._sprayVolume == 0f)
			{
				this.spray_channel.Play();
			}
			if (this._sprayVolume < 1f)
			{
				this._sprayVolume += 0.1f;
				this.spray_channel.volume = this._sprayVolume * this._sound_volume_level * 0.2f;
			}
		}

		public void playMissileBoom()
		{
			this.soundsLong_channel.PlayOneShot(this.missile_boom_snd, 0, null);
		}

		public void playHeartBeat()
		{
			this.boss_channel.PlayOneShot(this.hearBeat_snd, 0, null);
		}

		/// <summary>
		/// Picks one of three squish clips at random; all three use the same key and count, so
		/// PlayOneShot treats them alike.
		/// </summary>
		public void playSquishyImpact()
		{
			float value = UnityEngine.Random.value;
			// Random.value lies in 0 to 1: above 0.66 picks clip 1 (about 34%), above 0.33 picks
			// clip 2, and the rest pick clip 3.
			if (value > 0.66f)
			{
				this.sounds_channel.PlayOneShot(this.squish1_snd, 6, "squishyImpact");
			}
			else if (value > 0.33f)
			{
				this.sounds_channel.PlayOneShot(this.squish2_snd, 6, "squishyImpact");
			}
			else
			{
				this.sounds_channel.PlayOneShot(this.squish3_snd, 6, "squishyImpact");
			}
		}

		public void playPopUpWin()
		{
			this.sounds_channel.PlayOneShot(this.popUp_win_snd, 0, null);
		}

		public void playPopUpLoss()
		{
			this.sounds_channel.PlayOneShot(this.popUp_loss_snd, 0, null);
		}

		public void playMenuOpen()
		{
			this.sounds_channel.PlayOneShot(this.menuOpen_snd, 10, "menuOpen");
		}

		public void playLasetTurretCharge()
		{
			this.soundsLong_channel.PlayOneShot(this.laserTurret_charge_snd, 1, "laserTurretCharge");
		}

		public void playLaserTurretShoot()
		{
			this.soundsLong_channel.PlayOneShot(this.laserTurret_shoot_snd, 1, "laserTurretShoot");
		}

		public void playBoss1Charge120()
		{
			this.boss_channel.PlayOneShot(this.boss1_charge120f_snd, 0, null);
		}

		public void playBoss1Charge150()
		{
			this.boss_channel.PlayOneShot(this.boss1_charge150f_snd, 0, null);
		}

		public void playBoss1Charge180()
		{
			this.boss_channel.PlayOneShot(this.boss1_charge180f_snd, 0, null);
		}

		public void playBoss1Dead()
		{
			this.boss_channel.PlayOneShot(this.boss1_dead_snd, 0, null);
		}

		public void playBoss1Gurgling()
		{
			this.boss_channel.PlayOneShot(this.boss1_gurgling_snd, 0, null);
		}

		public void playBoss1MultiShoot()
		{
			this.boss_channel.PlayOneShot(this.boss1_multiShot_snd, 0, null);
		}

		public void playBoss1Shoot()
		{
			this.boss_channel.PlayOneShot(this.boss1_shoot_snd, 0, null);
		}

		public void playBoss2Charge()
		{
			this.boss_channel.PlayOneShot(this.boss2_charging, 0, null);
		}

		public void playBoss2Death()
		{
			this.boss_channel.PlayOneShot(this.boss2_death_snd, 0, null);
		}

		public void playBoss4ClawCharge()
		{
			this.boss_channel.PlayOneShot(this.boss4_clawCharge_snd, 30, "clawCharge");
		}

		public void playBoss4ClawDive()
		{
			this.boss_channel.PlayOneShot(this.boss4_clawDive_snd, 1, "clawDive");
		}

		public void playBoss4ShieldUp()
		{
			this.boss_channel.PlayOneShot(this.boss4_shieldUp_snd, 0, null);
		}

		public void playBoss5Death()
		{
			this.boss_channel.PlayOneShot(this.boss5_death_snd, 0, null);
		}

		public void playClickUI()
		{
			this.sounds_channel.PlayOneShot(this.clickUI_snd, 1, "clickUI");
		}

		public void playClickUI_invalid()
		{
			this.sounds_channel.PlayOneShot(this.clickUI_invalid_snd, 0, null);
		}

		public void playEMPStrike()
		{
			this.weapon_channel.PlayOneShot(this.EMP_strike_snd, 0, null);
		}

		public void playDryExplosion()
		{
			this.sounds_channel.PlayOneShot(this.dry_explosion_snd, 1, "dryExplosion");
		}

		public void playProbeExplosion()
		{
			this.sounds_channel.PlayOneShot(this.probe_explosion_snd, 0, null);
		}

		public void playHostileShoot()
		{
			this.sounds_channel.PlayOneShot(this.hostile_shoot_snd, 1, "hostileShoot");
		}

		public void playNewHint()
		{
			this.sounds_channel.PlayOneShot(this.newHint_snd, 0, null);
		}

		public void playNewMedal()
		{
			this.sounds_channel.PlayOneShot(this.newMedal_snd, 1, "newMedal");
		}

		public void playObjective()
		{
			this.sounds_channel.PlayOneShot(this.objective_snd, 0, null);
		}

		public void playShieldImpact()
		{
			this.sounds_channel.PlayOneShot(this.shield_impact_snd, 6, "shieldImpact");
		}

		public void playSwitchOn()
		{
			this.puzzle_channel.PlayOneShot(this.switch_on_snd, 0, null);
		}

		public void playSwitchOff()
		{
			this.puzzle_channel.PlayOneShot(this.switch_off_snd, 0, null);
		}

		public void playVirusImpact()
		{
			this.sounds_channel.PlayOneShot(this.virus_impact_snd, 0, null);
		}

		public void playExplodeGas()
		{
			this.sounds_channel.PlayOneShot(this.explode_gas_snd, 5, "gasExplosion");
		}

		public void playHostileEMP()
		{
			this.sounds_channel.PlayOneShot(this.hostile_emp_snd, 1, "hostileEMP");
		}

		public void playWetSplat()
		{
			this.sounds_channel.PlayOneShot(this.wet_splat_snd, 0, null);
		}

		public void playPowerDown()
		{
			this.boss_channel.PlayOneShot(this.power_down_snd, 0, null);
		}

		public void playBossComing()
		{
			this.boss_channel.PlayOneShot(this.boss_coming, 0, null);
		}

		public void playPortailOpening()
		{
			this.soundsLong_channel.PlayOneShot(this.portail_open, 0, null);
		}

		public void playWeaponSwap()
		{
			this.weapon_channel.PlayOneShot(this.swap_weapon_snd, 0, null);
		}

		public void playDna2Shield()
		{
			this.sounds_channel.PlayOneShot(this.dna2shield_snd, 0, null);
		}

		public void playWeaponFail()
		{
			this.weapon_channel.PlayOneShot(this.weapon_fail, 0, null);
		}

		public void playWeaponPlasma()
		{
			this.weapon_channel.PlayOneShot(this.weapon_plasma1, 0, null);
		}

		public void playWeaponLaser()
		{
			this.weapon_channel.PlayOneShot(this.weapon_laser1, 0, null);
		}

		public void playBleep()
		{
			this.sounds_channel.PlayOneShot(this.bleep_snd, 0, null);
		}

		public void playClick()
		{
			this.sounds_channel.PlayOneShot(this.click_snd, 0, null);
		}

		public void playBonus()
		{
			this.puzzle_channel.PlayOneShot(this.bonus_snd, 0, null);
		}

		public void playMonsterPlop()
		{
			this.explosion_channel.PlayOneShot(this.monster_plop_snd, 3, "monsterPlop");
		}

		public void playNydusGurgle()
		{
			this.soundsLong_channel.PlayOneShot(this.nydus_gurgle_snd, 0, null);
		}

		public void playZumaPop()
		{
			this.puzzle_channel.PlayOneShot(this.zuma_pop_snd, 0, null);
		}

		public void playStatics()
		{
			this.sounds_channel.PlayOneShot(this.statics_snd, 0, null);
		}

		public void playToxinCure()
		{
			this.puzzle_channel.PlayOneShot(this.toxin_cure_snd, 0, null);
		}

		public void playZumaCollide()
		{
			this.puzzle_channel.PlayOneShot(this.zuma_collide_snd, 0, null);
		}

		public void playZumaLaunch()
		{
			this.puzzle_channel.PlayOneShot(this.zuma_launch_snd, 0, null);
		}

		public void playZumaGrab()
		{
			this.puzzle_channel.PlayOneShot(this.zuma_grab_snd, 0, null);
		}

		public void playCubePick()
		{
			this.puzzle_channel.PlayOneShot(this.cube_pick_snd, 0, null);
		}

		public void playDamage()
		{
			this.sounds_channel.PlayOneShot(this.damage_statics_snd, 10, "damage");
		}

		/// <summary>
		/// Reports the dialog source's own isPlaying flag.
		/// </summary>
		public bool isDialogPlaying
		{
			get
			{
				return this.dialog_channel.isPlaying;
			}
		}

		/// <summary>
		/// Stops only when a clip is assigned, then drops it, which makes pauseDialog and
		/// resumeDialog no-ops until playDialog assigns a new clip.
		/// </summary>
		public void clearDialog()
		{
			if (this.dialog_channel.clip != null)
			{
				this.dialog_channel.Stop();
			}
			this.dialog_channel.clip = null;
		}

		/// <summary>
		/// A null clip is only logged, and the previous clip stays on the source; otherwise the
		/// clip replaces whatever was playing and starts from Play.
		/// </summary>
		public void playDialog(AudioClip clip)
		{
			if (clip == null)
			{
				Debug.Log("playDialog : Clip is NULL");
				return;
			}
			Debug.Log("playDialog : " + clip.name);
			this.dialog_channel.clip = clip;
			this.dialog_channel.Play();
		}

		public void pauseDialog()
		{
			Debug.Log("pauseDialog");
			if (this.dialog_channel.clip != null)
			{
				this.dialog_channel.Pause();
			}
		}

		/// <summary>
		/// Calls Play only while a clip is assigned.
		/// </summary>
		public void resumeDialog()
		{
			Debug.Log("resumeDialog");
			if (this.dialog_channel.clip != null)
			{
				this.dialog_channel.Play();
			}
		}

		/// <summary>
		/// Acts on the source whether or not isMusicOn is set, and does not touch the active
		/// playlist.
		/// </summary>
		public void pauseMusic()
		{
			this.music_channel.Pause();
		}

		public void resumeMusic()
		{
			this.music_channel.Play();
		}

		/// <summary>
		/// Loads the clip from Resources on every call rather than caching it. Assigning a new clip
		/// and calling Play cuts off the current track at once, with no fade.
		/// </summary>
		public void playtrack(SoundTrackEnum p_track)
		{
			if (this.music_channel == null || !this.isMusicOn)
			{
				return;
			}
			// An enum value with no case leaves clip null, and the source is then given a null
			// clip and Play.
			AudioClip clip = null;
			SoundTrackEnum soundTrackEnum = p_track;
			switch (soundTrackEnum)
			{
			case SoundTrackEnum.BEYOND_THE_BLUE:
				clip = (Resources.Load("Sound/Music/BeyondTheBlue") as AudioClip);
				break;
			case SoundTrackEnum.DOC_DRONE:
				clip = (Resources.Load("Sound/Music/DocDrone") as AudioClip);
				break;
			case SoundTrackEnum.UNDER_SURVEILLANCE:
				clip = (Resources.Load("Sound/Music/UnderSurveillance") as AudioClip);
				break;
			case SoundTrackEnum.UNDERTONE:
				clip = (Resources.Load("Sound/Music/Undertone") as AudioClip);
				break;
			case SoundTrackEnum.SPHERE:
				clip = (Resources.Load("Sound/Music/Sphere") as AudioClip);
				break;
			case SoundTrackEnum.AMAZON:
				clip = (Resources.Load("Sound/Music/Amazon") as AudioClip);
				break;
			case SoundTrackEnum.BARREN_LAND:
				clip = (Resources.Load("Sound/Music/BarrenLand") as AudioClip);
				break;
			case SoundTrackEnum.BLACK_OUT:
				clip = (Resources.Load("Sound/Music/Blackout") as AudioClip);
				break;
			case SoundTrackEnum.CONSPIRACY:
				clip = (Resources.Load("Sound/Music/Conspiracy") as AudioClip);
				break;
			case SoundTrackEnum.DESIGNED_FOR_LIFE:
				clip = (Resources.Load("Sound/Music/DesignedForLife") as AudioClip);
				break;
			case SoundTrackEnum.DOC_DRONE5:
				clip = (Resources.Load("Sound/Music/DocDrone5") as AudioClip);
				break;
			case SoundTrackEnum.HANGER:
				clip = (Resources.Load("Sound/Music/Hanger") as AudioClip);
				break;
			case SoundTrackEnum.LOST_GARDEN:
				clip = (Resources.Load("Sound/Music/LostGarden") as AudioClip);
				break;
			case SoundTrackEnum.SURVIVOR:
				clip = (Resources.Load("Sound/Music/Survivor") as AudioClip);
				break;
			case SoundTrackEnum.TREPIDATION:
				clip = (Resources.Load("Sound/Music/Trepidation") as AudioClip);
				break;
			case SoundTrackEnum.UNDERWORLD:
				clip = (Resources.Load("Sound/Music/Underworld") as AudioClip);
				break;
			case SoundTrackEnum.WATERFALL:
				clip = (Resources.Load("Sound/Music/Waterfall") as AudioClip);
				break;
			}
			this.music_channel.clip = clip;
			this.music_channel.Play();
		}

		/// <summary>
		/// Advances the dialog and music fades by p_deltaTime, then sets the music volume to
		/// _music_volume * level * 0.2 * dialog factor * music factor.
		/// </summary>
		public void updateMusicLevel(float p_deltaTime)
		{
			if (this._fadeDialogDuration > 0f)
			{
				this._fadeDialogCount += p_deltaTime;
				// Clamping the count makes the last step land exactly on the target instead of
				// overshooting it.
				if (this._fadeDialogCount > this._fadeDialogDuration)
				{
					this._fadeDialogCount = this._fadeDialogDuration;
				}
				// Linear fade: fadeDialogTo(0.5, 2) from a factor of 1, after 1 s, gives Lerp(1,
				// 0.5, 0.5) = 0.75.
				this._fadeDialogFactor = Mathf.Lerp(this._fadeDialogSource, this._fadeDialogTarget, this._fadeDialogCount / this._fadeDialogDuration);
				// A zero duration marks the fade as finished, so later frames skip this block and
				// keep the factor at its target.
				if (this._fadeDialogCount >= this._fadeDialogDuration)
				{
					this._fadeDialogCount = 0f;
					this._fadeDialogDuration = 0f;
					// The callback is read and cleared before it runs, so a callback that starts a
					// new fade keeps it. fadeToNextPlayList relies on this when it calls
					// fadeMusicTo.
					SimpleDelegate fadeDialogCallback = this._fadeDialogCallback;
					this._fadeDialogCallback = null;
					if (fadeDialogCallback != null)
					{
						fadeDialogCallback();
					}
				}
			}
			if (this._fadeMusicDuration > 0f)
			{
				this._fadeMusicCount += p_deltaTime;
				if (this._fadeMusicCount > this._fadeMusicDuration)
				{
					this._fadeMusicCount = this._fadeMusicDuration;
				}
				// Example: fadeMusicTo(0, 0.5) from 1 gives a factor of 0.5 after 0.25 s and 0
				// after 0.5 s, when the callback fires.
				this._fadeMusicFactor = Mathf.Lerp(this._fadeMusicSource, this._fadeMusicTarget, this._fadeMusicCount / this._fadeMusicDuration);
				if (this._fadeMusicCount >= this._fadeMusicDuration)
				{
					this._fadeMusicCount = 0f;
					this._fadeMusicDuration = 0f;
					SimpleDelegate fadeMusicCallback = this._fadeMusicCallback;
					this._fadeMusicCallback = null;
					if (fadeMusicCallback != null)
					{
						fadeMusicCallback();
					}
				}
			}
			// Example: 0.8 * (5 * 0.2) * 0.5 * 1 = 0.4 with the dialog factor halfway down and no
			// music fade.
			float num = this._music_volume * (this._music_volume_level * 0.2f) * this._fadeDialogFactor * this._fadeMusicFactor;
			// Writes only on a change, so a steady state leaves the source untouched.
			if (this.music_channel.volume != num)
			{
				this.music_channel.volume = num;
			}
		}

		/// <summary>
		/// The per-frame entry point. Fades and the playlist advance only while music is on, but
		/// the effect channels, the spray decay and the dialog volume update every frame.
		/// </summary>
		public void updateMusic(float p_deltaTime)
		{
			if (this.music_channel != null && this.isMusicOn)
			{
				this.updateMusicLevel(p_deltaTime);
				if (this._activePlayList != null)
				{
					this._activePlayList.update();
				}
			}
			this.sounds_channel.Update();
			this.soundsLong_channel.Update();
			this.weapon_channel.Update();
			this.puzzle_channel.Update();
			this.explosion_channel.Update();
			this.boss_channel.Update();
			// No playSpray since the last frame, so the spray fades by 0.1 per frame. At full
			// volume it goes silent after about ten frames.
			if (!this._sprayWasPlayed)
			{
				this._sprayVolume -= 0.1f;
				this.spray_channel.volume = this._sprayVolume * this._sound_volume_level * 0.2f;
			}
			// Clamping to exactly 0 lets the next playSpray restart the loop through its == 0
			// check; Stop runs on every silent frame.
			if (this._sprayVolume <= 0f)
			{
				this._sprayVolume = 0f;
				this.spray_channel.Stop();
			}
			// Cleared after the check, so playSpray must run before this method in a frame to
			// count for that frame.
			this._sprayWasPlayed = false;
			// The louder of the two settings. Example: music 0.8 * 5 * 0.2 = 0.8 and sound 1 * 3 *
			// 0.2 = 0.6 give 0.8. Fade factors are not included.
			float num = Mathf.Max(this._music_volume * this._music_volume_level * 0.2f, this._sound_volume * this._sound_volume_level * 0.2f);
			float num2 = 0.15f;
			// Both branches set the dialog volume to the larger of num and 0.15, so dialog never
			// drops below 0.15. With both levels at 0, num is 0 and dialog stays at 0.15.
			if (this.dialog_channel.volume <= num2 && num <= num2)
			{
				this.dialog_channel.volume = num2;
			}
			else if (this.dialog_channel.volume != num)
			{
				if (num < num2)
				{
					this.dialog_channel.volume = num2;
				}
				else
				{
					this.dialog_channel.volume = num;
				}
			}
		}

		/// <summary>
		/// Reference comparison, so only the same static PlayList instance matches.
		/// </summary>
		public bool isActivePlayList(PlayList p_playList)
		{
			return this._activePlayList == p_playList;
		}

		public bool isNextPlayList(PlayList p_playList)
		{
			return this._nextPlayList == p_playList;
		}

		/// <summary>
		/// Returns without changes when there is no music source or music is off, so the request is
		/// simply dropped.
		/// </summary>
		public void loadPlayList(PlayList p_playList)
		{
			Debug.LogWarning("loadPlayList !!!!!");
			if (this.music_channel == null || !this.isMusicOn)
			{
				return;
			}
			// When a track is playing, the music factor fades to 0 over 0.5 s and the swap waits
			// for the callback. Calling this again during the fade replaces both the pending list
			// and the callback, so the last call wins.
			if (this.music_channel.isPlaying)
			{
				this.fadeMusicTo(0f, 0.5f, new SimpleDelegate(this.fadeToNextPlayList));
				// Setting this after starting the fade is safe, because the callback only runs
				// from a later updateMusicLevel.
				this._nextPlayList = p_playList;
			}
			else
			{
				// With nothing playing, the list becomes active at once and is shuffled but not
				// played here; _nextPlayList is left as it was.
				this._activePlayList = p_playList;
				this._activePlayList.shuffle();
			}
		}

		/// <summary>
		/// Completion callback of the fade-out started in loadPlayList, invoked from
		/// updateMusicLevel once the music factor reaches 0.
		/// </summary>
		private void fadeToNextPlayList()
		{
			if (this._nextPlayList == null)
			{
				Debug.LogError("_nextPlayList is null !");
				return;
			}
			// Returning here keeps _nextPlayList set and the music factor at 0, so music stays
			// silent until a later fade raises it.
			if (this.music_channel == null || !this.isMusicOn)
			{
				return;
			}
			if (this._activePlayList != null)
			{
				this._activePlayList.clear();
			}
			// The incoming list becomes the active one only through its own play call; this method
			// does not assign _activePlayList.
			this._nextPlayList.play();
			this._nextPlayList = null;
			// Fades the music factor back from 0 to 1 over 0.5 s, with no further callback.
			this.fadeMusicTo(1f, 0.5f, null);
		}

		/// <summary>
		/// Starts from the current factor, not the old target, so a fade started mid-fade continues
		/// without a jump. Any pending callback is replaced and never called. A duration of 0 or
		/// less starts nothing: the factor stays put and the callback never fires.
		/// </summary>
		public void fadeMusicTo(float p_targetVolume, float p_duration, SimpleDelegate p_callback = null)
		{
			this._fadeMusicCount = 0f;
			this._fadeMusicDuration = p_duration;
			this._fadeMusicCallback = p_callback;
			this._fadeMusicTarget = p_targetVolume;
			this._fadeMusicSource = this._fadeMusicFactor;
		}

		/// <summary>
		/// Same scheme as fadeMusicTo, applied to the dialog multiplier on the music volume.
		/// </summary>
		public void fadeDialogTo(float p_targetVolume, float p_duration, SimpleDelegate p_callback = null)
		{
			this._fadeDialogCount = 0f;
			this._fadeDialogDuration = p_duration;
			this._fadeDialogCallback = p_callback;
			this._fadeDialogTarget = p_targetVolume;
			this._fadeDialogSource = this._fadeDialogFactor;
		}

		/// <summary>
		/// Cancels any dialog fade without calling its callback and puts the factor back to 1, so
		/// the music returns to full on the next updateMusicLevel.
		/// </summary>
		public void resetDialogFade()
		{
			this._fadeDialogCount = 0f;
			this._fadeDialogDuration = 0f;
			this._fadeDialogCallback = null;
			this._fadeDialogTarget = 0f;
			this._fadeDialogSource = 0f;
			this._fadeDialogFactor = 1f;
		}
	}
}
