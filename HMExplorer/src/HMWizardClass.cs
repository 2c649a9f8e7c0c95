/*
 * Lays out a wizard form by locating its direct child controls by name (Panel1 to Panel4,
 * picture1, Button1 to Button3) and giving each a fixed position and size. The constructor then
 * sizes the form to fit the panel column and picture. Only one panel is visible at a time, and
 * Next and Back hide the current panel and show its neighbour, returning 0 when they move and 1
 * when they cannot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace HMExplorer
{
    class HMWizardClass
    {
        Form f;
        byte IndexOfPanel;
        /// <summary>
        /// Upper bound of the panel search; names are tried as Panel1 to this count.
        /// </summary>
        byte NummberOfPanels = 4;
        Size PanelSize = new System.Drawing.Size(400, 400);
        Point PanelLocation = new System.Drawing.Point(110, 5);
        Size PictureSize = new System.Drawing.Size(100, 450);
        Point PictureLocation = new System.Drawing.Point(5, 5);
        Size Button3Size = new System.Drawing.Size(80, 25);
        /// <summary>
        /// The three buttons sit in one row 85 pixels apart, with Button1 rightmost at x 365.
        /// </summary>
        Point Button3Location = new System.Drawing.Point(195, 410);
        Size Button2Size = new System.Drawing.Size(80, 25);
        Point Button2Location = new System.Drawing.Point(280, 410);
        Size Button1Size = new System.Drawing.Size(80, 25);
        Point Button1Location = new System.Drawing.Point(365, 410);

        /// <summary>
        /// Holds only the panels actually found, in name order, so its index may not match the
        /// panel number when one is missing.
        /// </summary>
        List<Panel> Panels = new List<Panel>();
        public HMWizardClass(Form Main)
        {
            f = Main;
            InitComponets();
            // With the fixed layout this gives 110 + 400 + 20 = 530 pixels wide and 5 + 450 + 20 =
            // 475 pixels high.
            f.Size = new Size(PanelLocation.X + PanelSize.Width + 20, PictureLocation.Y + PictureSize.Height + 20);
        }

        private void InitComponets()
        {
            for (int i = 0; i < NummberOfPanels; i++)
            {
                // Searching only direct children means a panel nested inside another container is
                // not found and is skipped.
                Control[] controls = f.Controls.Find("Panel"+(i+1), false);
                if (controls.Length > 0)
                {
                    Panel p = (Panel)controls[0];
                    p.Location = PanelLocation;
                    p.Size = PanelSize;
                    p.Visible= false;


                    Panels.Add(p);

                }
            }
            {
                Control[] controls = f.Controls.Find("picture1", false);
                if (controls.Length > 0)
                {
                    PictureBox p = (PictureBox)controls[0];
                    p.Location = PictureLocation;
                    p.Size = PictureSize;
                    p.Visible = true; ;
                }
            }
            {
                Control[] controls = f.Controls.Find("Button1", false);
                if (controls.Length > 0)
                {
                    Button p = (Button)controls[0];
                    p.Location = Button1Location;
                    p.Size = Button1Size;
                    p.Visible = true; ;
                }
            }
            {
                Control[] controls = f.Controls.Find("Button2", false);
                if (controls.Length > 0)
                {
                    Button p = (Button)controls[0];
                    p.Location = Button2Location;
                    p.Size = Button2Size;
                    p.Visible = true;
                }
            }
            {
                Control[] controls = f.Controls.Find("Button3", false);
                if (controls.Length > 0)
                {
                    Button p = (Button)controls[0];
                    p.Location = Button3Location;
                    p.Size = Button3Size;
                    p.Visible = true; ;
                }
            }

            // Requires at least one panel to have been found; otherwise indexing the empty list
            // throws.
            Panels[0].Visible = true;
            IndexOfPanel = 0;
        }
        /// <summary>
        /// Moves forward only when a later panel exists and the current one is still visible; on
        /// the last panel it returns 1 and changes nothing.
        /// </summary>
        public byte Next()
        {
            if (IndexOfPanel + 1 < Panels.Count)
            {
                if (Panels[IndexOfPanel].Visible)
                {
                    Panels[IndexOfPanel].Visible = false;
                    IndexOfPanel++;
                    Panels[IndexOfPanel].Visible = true;
                    return 0;
                }
            }

            return 1;
        }
        public byte Back()
        {
            // The byte index is promoted to int here, so at index 0 this gives -1 and the method
            // returns 1 instead of wrapping around.
            if (IndexOfPanel - 1 >= 0)
            {
                if (Panels[IndexOfPanel].Visible)
                {
                    Panels[IndexOfPanel].Visible = false;
                    IndexOfPanel--;

                    Panels[IndexOfPanel].Visible = true;

                    return 0;
                }
            }

            return 1;
        }
    }
}
