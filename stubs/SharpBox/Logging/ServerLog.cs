// Stand-in for SharpBox's AppLimit.CloudComputing.SharpBox.Logging namespace: here it holds the records a
// provider's server keeps in <CloudStorage.RootFolder>/<Provider>.server/ (the access tokens it issued and
// the listings its change cursors stand for).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AppLimit.CloudComputing.SharpBox.Logging
{
    internal class ServerLog
    {
        private const string _tokensFileName = "tokens.txt";

        private readonly string _folder;

        internal ServerLog(string folder)
        {
            _folder = folder;
        }

        internal void AddToken(string token)
        {
            Directory.CreateDirectory(_folder);
            File.AppendAllLines(Path.Combine(_folder, _tokensFileName), new[] { token });
        }

        internal bool HasToken(string token)
        {
            var fileName = Path.Combine(_folder, _tokensFileName);
            return File.Exists(fileName) && File.ReadLines(fileName).Contains(token);
        }

        /// <summary>
        /// Keeps a listing (path, then its stamp, a line each) and gives back the cursor that names it.
        /// </summary>
        internal string WriteListing(Dictionary<string, string> listing)
        {
            Directory.CreateDirectory(_folder);
            var cursor = CloudStorageProvider.NewSecret();
            File.WriteAllLines(Path.Combine(_folder, "cursor-" + cursor + ".txt"),
                listing.SelectMany(e => new[] { e.Key, e.Value }));
            return cursor;
        }

        /// <summary>
        /// The listing a cursor names; a cursor this server never gave out throws.
        /// </summary>
        internal Dictionary<string, string> ReadListing(string cursor)
        {
            var fileName = Path.Combine(_folder, "cursor-" + cursor + ".txt");
            if (!File.Exists(fileName))
            {
                throw new ArgumentException("Unknown cursor " + cursor + ".");
            }

            var lines = File.ReadAllLines(fileName);
            var listing = new Dictionary<string, string>();
            for (var i = 0; i + 1 < lines.Length; i += 2)
            {
                listing.Add(lines[i], lines[i + 1]);
            }

            return listing;
        }
    }
}
