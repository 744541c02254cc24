// Stand-in for Android's Android.Preferences.PreferenceActivity: a settings screen built from a preferences
// XML file (<AppFolder>/Resources/xml/<name>.xml, the name being the Resource.Xml constant with that id).
// Each CheckBoxPreference (android:key, android:title, android:summary, android:defaultValue) is a row of
// the list android:id/list showing its title, summary and check box; tapping the row toggles the value in
// the default shared preferences.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.App.StandIn;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
    public class PreferenceActivity : Activity
    {
        private readonly List<CheckBoxRow> _rows = new List<CheckBoxRow>();
        private ListView _list;

        public void AddPreferencesFromResource(int preferencesResId)
        {
            var name = Phone.Resources.GetResourceEntryName(preferencesResId);
            var file = Path.Combine(Phone.AppFolder ?? string.Empty, "Resources", "xml", name + ".xml");
            var preferences = PreferenceManager.GetDefaultSharedPreferences(this);
            // Only direct CheckBoxPreference children of the root are read here. Android also
            // inflates the other preference types and nested categories, which this stub skips.
            foreach (var element in XDocument.Load(file).Root.Elements().Where(e => e.Name.LocalName == "CheckBoxPreference"))
            {
                string Attribute(string attribute) => (string)element.Attribute(XName.Get(attribute, View.AndroidNamespace));
                var key = Attribute("key");
                // A missing defaultValue counts as checked here, whereas an Android
                // CheckBoxPreference without one starts unchecked.
                _rows.Add(new CheckBoxRow(key, Phone.Resources.ResolveText(Attribute("title")), Phone.Resources.ResolveText(Attribute("summary")),
                    preferences.GetBoolean(key, Attribute("defaultValue") != "false")));
            }
            if (_list == null)
            {
                _list = new ListView(this) { Id = Android.Resource.Id.List };
                _list.ItemClick += (sender, args) => Toggle(_rows[args.Position]);
                SetContentView(_list);
            }
            _list.Adapter = new RowAdapter(this, _rows);
        }

        private void Toggle(CheckBoxRow row)
        {
            row.Checked = !row.Checked;
            PreferenceManager.GetDefaultSharedPreferences(this).Edit().PutBoolean(row.Key, row.Checked).Commit();
            ((RowAdapter)_list.Adapter).NotifyDataSetChanged();
        }

        private sealed class CheckBoxRow
        {
            public CheckBoxRow(string key, string title, string summary, bool isChecked)
            {
                Key = key;
                Title = title;
                Summary = summary;
                Checked = isChecked;
            }

            public string Key { get; }

            public string Title { get; }

            public string Summary { get; }

            public bool Checked { get; set; }
        }

        private sealed class RowAdapter : BaseAdapter
        {
            private readonly Context _context;
            private readonly List<CheckBoxRow> _rows;

            public RowAdapter(Context context, List<CheckBoxRow> rows)
            {
                _context = context;
                _rows = rows;
            }

            public override int Count => _rows.Count;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var row = new LinearLayout(_context);
                row.AddView(new TextView(_context) { Text = _rows[position].Title ?? string.Empty });
                row.AddView(new TextView(_context) { Text = _rows[position].Summary ?? string.Empty });
                row.AddView(new CheckBox(_context) { Checked = _rows[position].Checked });
                return row;
            }
        }
    }
}
