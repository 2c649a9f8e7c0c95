/*
 * Sets the display text of WinForms labels, buttons, check boxes, radio buttons and group boxes
 * from a ResourceManager, using each control's Name as the lookup key.
 */
using System.Resources;
using System.Windows.Forms;

namespace TalteVan.Sprachen
{
	class Language
	{

        public void SetString(Label obj, ResourceManager rm)
        {
            // GetString returns null when no resource has this exact name, so each control's Name
            // must match a resource entry.
            obj.Text = rm.GetString(obj.Name);
        }

        public void SetString(Button obj, ResourceManager rm)
        {
            obj.Text = rm.GetString(obj.Name);
        }

        public void SetString(CheckBox obj, ResourceManager rm)
        {
            obj.Text = rm.GetString(obj.Name);
        }

        public void SetString(RadioButton obj, ResourceManager rm)
        {
            obj.Text = rm.GetString(obj.Name);
        }

        public void SetString(GroupBox obj, ResourceManager rm)
        {
            obj.Text = rm.GetString(obj.Name);
        }

	}
}
