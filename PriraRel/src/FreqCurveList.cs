using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace PriraRel
{
    /// <summary>
    /// The curves of the editor, bound to its grid. SelectionIsChaned fires whenever the check
    /// mark of any curve in the list is set; the list is kept between runs as XML.
    /// </summary>
    public class FreqCurveList : BindingList<FreqCurveForList>
    {
        public event SelectionIsChanchedEventHandler SelectionIsChaned;

        public FreqCurveForList[] SelectedCurves()
        {
            return this.Where(c => c.IsSelected).ToArray();
        }

        private void Item_SelectionIsChaned(object sender, EventArgs e)
        {
            if (SelectionIsChaned != null)
            {
                SelectionIsChaned(sender, new SelectionIsChanchedEventArgs());
            }
        }

        protected override void InsertItem(int index, FreqCurveForList item)
        {
            item.SelectionIsChaned += Item_SelectionIsChaned;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, FreqCurveForList item)
        {
            this[index].SelectionIsChaned -= Item_SelectionIsChaned;
            item.SelectionIsChaned += Item_SelectionIsChaned;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].SelectionIsChaned -= Item_SelectionIsChaned;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (FreqCurveForList item in this)
            {
                item.SelectionIsChaned -= Item_SelectionIsChaned;
            }
            base.ClearItems();
        }

        /// <summary>
        /// Writes the list to folder + name + ".xml"; createFolder creates a missing folder first.
        /// </summary>
        public static void SerializeToXML(FreqCurveList list, string folder, string name, bool createFolder)
        {
            if (createFolder && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            XmlSerializer serializer = new XmlSerializer(typeof(FreqCurveList));
            using (StreamWriter writer = new StreamWriter(folder + name + ".xml"))
            {
                serializer.Serialize(writer, list);
            }
        }

        /// <summary>
        /// Reads what SerializeToXML wrote; null when there is no such file.
        /// </summary>
        public static FreqCurveList SerializeFromXML(string folder, string name)
        {
            string file = folder + name + ".xml";
            if (!File.Exists(file))
            {
                return null;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(FreqCurveList));
            using (StreamReader reader = new StreamReader(file))
            {
                return (FreqCurveList)serializer.Deserialize(reader);
            }
        }
    }
}
