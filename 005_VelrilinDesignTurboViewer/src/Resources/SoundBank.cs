/*
 * Loads a themed set of short UI sounds into an Android SoundPool and plays them at a volume taken
 * from the music stream. LoadTheme must run first. Play does nothing until the pool reports a load
 * completion, which sets IsLoaded and plays the start sound. PlaySound works as a mute switch
 * checked on every play.
 */
using Android.App;
using Android.Content;
using Android.Media;

namespace Velrilin.Design.TurboViewer.Resources
{
    static class SoundBank
    {
        /// <summary>
        /// Sound is on by default.
        /// </summary>
        private static bool _playSound = true;
        private static bool _isLoaded;

        public static bool PlaySound
        {
            get { return _playSound; }
            set { _playSound = value; }
        }
        public static bool IsLoaded
        {
            get { return _isLoaded; }
            set { _isLoaded = value; }
        }

        /// <summary>
        /// Sample ids returned by SoundPool.Load for the current pool; they stay 0 until a theme
        /// loads.
        /// </summary>
        private static int _alarmId;
        private static int _clickId;
        private static int _dingId;
        private static int _flyoutId;
        private static int _notifyId;
        private static int _startTsId;
        private static int _startTrId;
        private static int _startTvId;
        /// <summary>
        /// Ratio of current to maximum music-stream volume, for example 7 of 15 gives about 0.467;
        /// it is computed only in LoadTheme, so later volume changes apply after the next theme
        /// switch.
        /// </summary>
        private static float _volume;

        private static SoundPool _soundPool;

        private static string _currentTheme;

        public static void PlayAlarm()
        {
            Play(_alarmId);
        }

        public static void PlayClick()
        {
            Play(_clickId);
        }

        public static void PlayDing()
        {
            Play(_dingId);
        }

        public static void PlayFlyout()
        {
            Play(_flyoutId);
        }

        public static void PlayNotify()
        {
            Play(_notifyId);
        }

        public static void PlayStart()
        {
            Play(_startTvId);
        }

        /// <summary>
        /// Asking for the loaded theme again returns early. A new theme creates a new pool allowing
        /// 5 simultaneous streams. Only "Sci-Fi" and "Default" load samples; any other name loads
        /// none into the new pool.
        /// </summary>
        public static void LoadTheme(string theme, Activity activity)
        {
            if (_currentTheme == theme)
            {
                return;
            }
            _currentTheme = theme;
            _soundPool = new SoundPool(5, Stream.Music, 0);

            if (theme == "Sci-Fi")
            {
                _alarmId = _soundPool.Load(activity, Resource.Raw.Alarm_Robo, 1);
                _clickId = _soundPool.Load(activity, Resource.Raw.Click_Robo, 1);
                _dingId = _soundPool.Load(activity, Resource.Raw.Ding_Robo, 1);
                _flyoutId = _soundPool.Load(activity, Resource.Raw.Flyout_Robo, 1);
                _notifyId = _soundPool.Load(activity, Resource.Raw.Notify_Robo, 1);
                _startTsId = _soundPool.Load(activity, Resource.Raw.Start_TurboSite_Robo, 1);
                _startTrId = _soundPool.Load(activity, Resource.Raw.Start_TurboReview_Robo, 1);
                _startTvId = _soundPool.Load(activity, Resource.Raw.Start_TurboViewer_Robo, 1);
            }
            else if (theme == "Default")
            {
                _alarmId = _soundPool.Load(activity, Resource.Raw.Alarm_Simple, 1);
                _clickId = _soundPool.Load(activity, Resource.Raw.Click_Simple, 1);
                _dingId = _soundPool.Load(activity, Resource.Raw.Ding_Simple, 1);
                _flyoutId = _soundPool.Load(activity, Resource.Raw.Flyout_Simple, 1);
                _notifyId = _soundPool.Load(activity, Resource.Raw.Notify_Simple, 1);
                _startTsId = _soundPool.Load(activity, Resource.Raw.Start_TurboSite_Simple, 1);
                _startTrId = _soundPool.Load(activity, Resource.Raw.Start_TurboReview_Simple, 1);
                _startTvId = _soundPool.Load(activity, Resource.Raw.Start_TurboViewer_Simple, 1);
            }

            // Float division avoids integer truncation, which would give 0 for anything below
            // maximum volume.
            var mgr = (AudioManager)activity.GetSystemService(Context.AudioService);
            float actualVolume = mgr.GetStreamVolume(Stream.Music);
            float maxVolume = mgr.GetStreamMaxVolume(Stream.Music);
            _volume = actualVolume/maxVolume;

            // LoadComplete fires once per sample, and the guard makes only the first one play the
            // start sound. Because _isLoaded is never reset here, a later theme switch neither
            // replays it nor waits for the new samples before Play proceeds.
            _soundPool.LoadComplete += (s, e) =>
            {
                if (_isLoaded)
                {
                    return;
                }
                _isLoaded = true;
                Play(_startTvId);
            };
        }

        private static void Play(int resId)
        {
            if (!_playSound || !_isLoaded)
            {
                return;
            }
            // Arguments are left and right volume, priority 1, loop 0 (play once) and rate 1
            // (normal speed).
            _soundPool.Play(resId, _volume, _volume, 1, 0, 1);
        }
    }
}
