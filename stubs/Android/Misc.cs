// Stand-in for Android's Android.Provider (the contacts provider), Android.Database.ICursor and
// Android.Media (SoundPool, AudioManager): the phone plays no sound. The contacts provider reads the
// address book <device>/contacts.txt, whose format the Xamarin.Contacts stand-in documents: one contact
// a line, tab-separated, the first two fields being the contact's id and display name ('#' lines are
// comments). Its rows have the columns _id (the id when numeric, else the line's row number),
// contact_id (the same), lookup (the id) and display_name; a selection is "column = ?" or null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App.StandIn;
using Android.Content;
using Android.Database;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
    public static class BaseColumns
    {
        public const string Id = "_id";
    }

    public sealed class ContactsContract
    {
        public static class ContactsColumns
        {
            public const string DisplayName = "display_name";
        }

        public sealed class Contacts
        {
            public static Uri ContentUri { get; } = Uri.Parse("content://com.android.contacts/contacts");
        }

        public sealed class RawContacts
        {
            public static Uri ContentUri { get; } = Uri.Parse("content://com.android.contacts/raw_contacts");
        }

        internal static ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs)
        {
            if (uri.ToString() != Contacts.ContentUri.ToString() && uri.ToString() != RawContacts.ContentUri.ToString())
            {
                throw new ArgumentException("Unknown URI " + uri);
            }
            var columns = new[] { "_id", "contact_id", "lookup", "display_name" };
            var file = Path.Combine(Phone.DeviceFolder ?? throw new InvalidOperationException("Phone.DeviceFolder is not set."), "contacts.txt");
            var lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            var rows = lines.Where(line => line.Trim().Length > 0 && !line.StartsWith("#")).Select((line, row) =>
            {
                var fields = line.Split('\t');
                var id = long.TryParse(fields[0], out var number) ? number : row + 1;
                return new object[] { id, id, fields[0], fields.ElementAtOrDefault(1) ?? string.Empty };
            });
            if (selection != null)
            {
                var column = Array.IndexOf(columns, Regex.Match(selection, @"^\s*(\w+)\s*=\s*\?\s*$").Groups[1].Value);
                if (column < 0)
                {
                    throw new ArgumentException("Unsupported selection: " + selection);
                }
                rows = rows.Where(row => row[column].ToString() == selectionArgs[0]);
            }
            var picked = (projection ?? columns).Select(name => Array.IndexOf(columns, name)).ToArray();
            return new ListCursor(projection ?? columns, rows.Select(row => picked.Select(index => index < 0 ? null : row[index]).ToArray()).ToList());
        }

        private sealed class ListCursor : Java.Lang.Object, ICursor
        {
            private readonly string[] _columns;
            private readonly List<object[]> _rows;
            private int _position = -1;

            public ListCursor(string[] columns, List<object[]> rows)
            {
                _columns = columns;
                _rows = rows;
            }

            public bool MoveToFirst()
            {
                _position = 0;
                return _rows.Count > 0;
            }

            public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

            public long GetLong(int columnIndex) => Convert.ToInt64(_rows[_position][columnIndex]);
        }
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        long GetLong(int columnIndex);
    }
}

namespace Android.Media
{
    public enum Stream
    {
        Music = 3
    }

    public class AudioManager : Java.Lang.Object
    {
        internal AudioManager()
        {
        }

        public int GetStreamVolume(Stream streamType) => 10;

        public int GetStreamMaxVolume(Stream streamType) => 15;
    }

    /// <summary>Loads raw resources by id (reporting LoadComplete on the UI thread) and plays nothing.</summary>
    public class SoundPool : Java.Lang.Object
    {
        private int _samples;

        public SoundPool(int maxStreams, Stream streamType, int srcQuality)
        {
        }

        public event EventHandler<LoadCompleteEventArgs> LoadComplete;

        public int Load(Context context, int resId, int priority)
        {
            context.Resources.GetResourceEntryName(resId);
            var sampleId = ++_samples;
            Phone.UiThread.Post(_ => LoadComplete?.Invoke(this, new LoadCompleteEventArgs()), null);
            return sampleId;
        }

        /// <summary>A stream id for a loaded sample, 0 for an unknown one.</summary>
        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            return soundID > 0 && soundID <= _samples ? soundID : 0;
        }

        public class LoadCompleteEventArgs : EventArgs
        {
        }
    }
}
