using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using BriviNor;
using Calraro;
using HMExplorer;

namespace Dalsavik
{
    /// <summary>
    /// Kind of an entry in the explorer list
    /// </summary>
    public enum ItemType { Device, DeviceUser, DeviceAdd, Modul, ModulUser, ModulAdd }

    public enum IconSize { Small, Large }

    /// <summary>
    /// One entry of the explorer list: a device, a module or the "Add device" tile. Item is the
    /// ListViewItem with the sub items name, port, serial number and comment.
    /// </summary>
    public class HItem
    {
        public ItemType Type;
        public ListViewItem Item;
        public MivomexIO IO;
        public String ModulPfad = "";
        public String ModulLabel = "";
        public String ModulName = "";
        public String Params = "";
        public String NameSpace = "";
        public String Form = "";
        /// <summary>
        /// For a device its own type at [0]; for a module the types it supports (0 = all).
        /// </summary>
        public DeviceType[] SupportedDevices = new DeviceType[] { DeviceType.NONE };
        public bool Enabled = true;
        public bool connect = true;
        bool opened = false;
        String ImageName = "";
        ResourceManager rm;

        /// <summary>
        /// "Add device" tile
        /// </summary>
        public HItem(ItemType type, ResourceManager rm)
        {
            this.rm = rm;
            Type = type;
            NewItem(Common.GetString("AddDevice", rm));
            Item.Name = "adddevice";
            SetImage("Add");
        }
        /// <summary>
        /// Device; name is the model from *IDN? (or the stored name when it did not answer)
        /// </summary>
        public HItem(String name, MivomexIO io, ItemType type, bool ok, ResourceManager rm)
        {
            this.rm = rm;
            Type = type;
            IO = io;
            // The modules pick their driver by the model name of the IO.
            IO.Name = name;
            NewItem(name);
            SetDeviceType();
            Connected(ok);
        }
        /// <summary>
        /// Module in a DLL: the type NameSpace.Form with the static GetInfoForExplorer
        /// </summary>
        public HItem(String path, String label, String name, String nameSpace, String form, ItemType type, ResourceManager rm)
        {
            this.rm = rm;
            Type = type;
            ModulPfad = path;
            ModulLabel = label;
            ModulName = name;
            NameSpace = nameSpace;
            Form = form;
            NewItem(label);
        }
        /// <summary>
        /// Module as a program (.exe)
        /// </summary>
        public HItem(String path, String name, String label, ItemType type, ResourceManager rm)
        {
            this.rm = rm;
            Type = type;
            ModulPfad = path;
            ModulName = name;
            ModulLabel = label == "" ? name : label;
            NewItem(ModulLabel);
        }
        void NewItem(String text)
        {
            Item = new ListViewItem(new String[] { text, "", "", "" });
        }
        public void SetDescription(String port, String serial, String comment)
        {
            Item.SubItems[1].Text = port ?? "";
            Item.SubItems[2].Text = serial ?? "";
            Item.SubItems[3].Text = comment ?? "";
            Item.ToolTipText = Item.Text + "\n" + Item.SubItems[1].Text + "\n" + Item.SubItems[2].Text;
        }
        /// <summary>
        /// Device type from the model name; the DEMO connection is a virtual device.
        /// </summary>
        public void SetDeviceType()
        {
            DeviceType d = IO.ConnectionsType == ConnectionType.DEMO ? DeviceType.Virtual_Device : DeviceToEnum.ConvertStringToEnum(Item.Text);
            IO.Instrument = d;
            SetDeviceType(new DeviceType[] { d });
            SetImage(d.ToString());
        }
        public void SetDeviceType(DeviceType[] d)
        {
            SupportedDevices = d;
            Item.Tag = d;
        }
        public void SetImage(String key)
        {
            ImageName = key;
            Item.ImageKey = key;
        }
        public void Connected(bool c)
        {
            connect = c;
            ShowState();
        }
        public void IsOpened(bool o)
        {
            opened = o;
            ShowState();
        }
        void ShowState()
        {
            if (!connect) Item.ImageKey = ImageName + "_dis";
            else if (opened) Item.ImageKey = ImageName + "_opened";
            else Item.ImageKey = ImageName;
        }
        /// <summary>
        /// Module fits the selected device again: plain icon
        /// </summary>
        public void Enable()
        {
            Enabled = true;
            Item.ImageKey = ImageName;
        }
        /// <summary>
        /// Module does not fit the selected device: dimmed icon (key + "2")
        /// </summary>
        public void Disable()
        {
            Enabled = false;
            Item.ImageKey = ImageName + "2";
        }
        /// <summary>
        /// Asks the device again for *IDN? and shows the answer. False if it does not answer.
        /// </summary>
        public bool RefreshDevice()
        {
            if (IO == null) return false;
            bool wasOpen = IO.IsOpen();
            String res = "";
            if (wasOpen || IO.Open())
            {
                IO.Write("*idn?\n");
                for (int i = 0; i <= 30 && !(res.Contains("\n") || res.Contains("\r")); i++)
                {
                    if (IO.BytesToRead() > 0) { res += IO.ReadExisting(); i = 0; }
                    else Thread.Sleep(50 + IO.Delay / 2);
                }
                if (!wasOpen) IO.Close();
            }
            String[] idn = res.Replace("\r", "").Replace("\n", "").Split(',');
            if (idn.Length > 2)
            {
                Item.Text = idn[1];
                IO.Name = idn[1];
                IO.Serialnumber = idn[2];
                Item.SubItems[2].Text = idn[2];
                SetDeviceType();
                Connected(true);
                return true;
            }
            Connected(false);
            return false;
        }
        /// <summary>
        /// Shows the entry; the label and parameters of a program module can be edited.
        /// </summary>
        public void Property(bool skin)
        {
            Form f = new Form();
            f.Text = Item.Text;
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.StartPosition = FormStartPosition.CenterParent;
            f.ClientSize = new Size(360, 180);
            f.MaximizeBox = f.MinimizeBox = false;
            String[] names = { Common.GetString("cName", rm), Common.GetString("cPort", rm), Common.GetString("cSerialnumber", rm), Common.GetString("cComment", rm) };
            bool exe = ModulPfad.Contains(".exe");
            TextBox[] t = new TextBox[4];
            for (int i = 0; i < 4; i++)
            {
                f.Controls.Add(new Label { Text = names[i], Location = new Point(10, 13 + i * 28), AutoSize = true });
                t[i] = new TextBox { Text = Item.SubItems[i].Text, Location = new Point(110, 10 + i * 28), Width = 240, ReadOnly = true, Name = "t" + i };
                f.Controls.Add(t[i]);
            }
            if (exe)
            {
                t[0].Text = ModulLabel; t[0].ReadOnly = false;
                t[3].Text = Params; t[3].ReadOnly = false;
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(275, 145), Name = "bOK" };
            f.Controls.Add(ok);
            f.AcceptButton = ok;
            if (f.ShowDialog() == DialogResult.OK && exe)
            {
                ModulLabel = t[0].Text;
                Params = t[3].Text;
                Item.Text = ModulLabel;
            }
            f.Dispose();
        }
        /// <summary>
        /// Starts the module on its own: a program with its parameters, or the DLL form with the
        /// (MivomexIOCollection) constructor.
        /// </summary>
        public void StartModule(MivomexIOCollection col)
        {
            try
            {
                if (ModulPfad.Contains(".exe"))
                {
                    Process.Start(ModulPfad, Params);
                    return;
                }
                Type t = Assembly.LoadFrom(ModulPfad).GetType(NameSpace + "." + Form);
                ((Form)Activator.CreateInstance(t, new object[] { col })).Show();
            }
            catch (Exception ex)
            {
                StartNewModul.Failed(ex, ModulLabel);
            }
        }
    }

    /// <summary>
    /// Starts a DLL module with a device
    /// </summary>
    public static class StartNewModul
    {
        public static void Run(MivomexIO io, MivomexIOCollection col, String NameSpace, String Pfad, String Form, String Label)
        {
            try
            {
                Type t = Assembly.LoadFrom(Pfad).GetType(NameSpace + "." + Form);
                ((Form)Activator.CreateInstance(t, new object[] { col, io })).Show();
            }
            catch (Exception ex)
            {
                Failed(ex, Label);
            }
        }
        internal static void Failed(Exception ex, String modul)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            HMExceptionCreator.Create(ex, Program.ExceptionsPath);
            MessageBox.Show(modul + ": " + ex.Message, "HMExplorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Calls the static methods of the explorer modules (one string argument: the language)
    /// </summary>
    public static class DLLFunctions
    {
        static MethodInfo Find(String type, String method, Assembly asm)
        {
            Type t = asm.GetType(type);
            if (t == null) return null;
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                if (m.Name == method) return m;
            return null;
        }
        public static bool ContainsMethod(String type, String method, Assembly asm)
        {
            return Find(type, method, asm) != null;
        }
        static object Call(String type, String method, Assembly asm, String lang)
        {
            MethodInfo m = Find(type, method, asm);
            return m == null ? null : m.Invoke(null, new object[] { lang });
        }
        public static String[] GetStringArrayFromMethod(String type, String method, Assembly asm, String lang)
        {
            return Call(type, method, asm, lang) as String[];
        }
        public static String GetStringFromMethod(String type, String method, Assembly asm, String lang)
        {
            return Call(type, method, asm, lang) as String;
        }
        public static Image[] GetImageArrayFromMethod(String type, String method, Assembly asm, String lang)
        {
            return Call(type, method, asm, lang) as Image[];
        }
    }

    /// <summary>
    /// Icon of a program file
    /// </summary>
    public static class IconHandler
    {
        public static Icon[] IconsFromFile(String path, IconSize size)
        {
            try
            {
                Icon i = Icon.ExtractAssociatedIcon(path);
                if (i != null) return new Icon[] { i };
            }
            catch { }
            return new Icon[0];
        }
    }

    /// <summary>
    /// Drag cursor: the device icon with the mouse pointer on it
    /// </summary>
    public static class MouseGUI
    {
        public static Bitmap CaptureCursor()
        {
            Bitmap b = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(b))
            {
                Cursors.Default.Draw(g, new Rectangle(0, 0, 32, 32));
            }
            return b;
        }
        public static Cursor CreateCursor(Bitmap bmp, int xHotSpot, int yHotSpot)
        {
            try
            {
                return new Cursor(bmp.GetHicon());
            }
            catch
            {
                return Cursors.Hand;
            }
        }
    }
}
