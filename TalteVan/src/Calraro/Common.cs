using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Calraro
{
	public static class Common
	{
		public static string Version = "0.1";

		public enum ExplorerHelpTopics { HMExplorer, PriraRel, HMTerminal, HMCSV, HMSettings, Screenshot, 
			PreComEMC_General, PreComEMC_FileFormats, PreComEMC_PreCom, PreComEMC_Marker, PreComEMC_Messung, 
			PreComEMC_Peaks, PreComEMC_Setup};
		
		private const string NOTFOUND = "";
		
		#region Windows-Funktionen
        //Holt sich das Windows-Verzeichnis 
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true) ]
        static extern int GetWindowsDirectory(StringBuilder sb, int length);

        //Holt sich das aktuelle Fenster
        [DllImport("user32.dll")]
        static extern int GetForegroundWindow();

        //Holt sich den Headertext aktuellen Fenster
        [DllImport("user32.dll")]
        static extern int GetWindowText(int hWnd, StringBuilder text, int count);
		#endregion

		#region Funktionen
		//Gibt das Datum vom Kompilieren der Anwendung zurück
        public static string GetBuildDate()
        {
        	System.Reflection.Assembly ASS = System.Reflection.Assembly.GetExecutingAssembly();
			string AssVersion = ASS.GetName().Version.ToString();
			// Expects a four-part version whose third part counts days since 1.1.2000 and whose
			// fourth counts seconds since midnight divided by two. With fewer parts, Parts[2] or
			// Parts[3] throws. Example: 1.0.7000.21600 gives the date 7000 days after 1.1.2000 at
			// 12:00:00.
			DateTime BuildDate = new DateTime(2000, 1, 1);	//um 1.1.2000 herum neuer 'Tages-Zähler'
			string[] Parts = AssVersion.Split(new char[] { '.' });
			BuildDate = BuildDate.AddDays(System.Convert.ToInt32(Parts[2]));	//aktuelle Tage seit dem 1.1.2000
			BuildDate = BuildDate.AddSeconds(System.Convert.ToInt32(Parts[3]) * 2);	// Sekunden seit Mitternacht aktuell
			// The hour is added only for dates in local daylight saving time. The result is
			// formatted in the current culture.
			if (BuildDate.IsDaylightSavingTime())	//im Winter haben wir eine Stunde Rückstand
				BuildDate = BuildDate.AddHours(1);
			return BuildDate.ToString();
        }
        
		//Liest den Titel des aktuellen Fensters
        public static string GetActiveWindow()
        {
            int MyHandle=0;
            StringBuilder Title = new StringBuilder(256);
            MyHandle = Common.GetForegroundWindow(); 
     
            // Titles longer than 255 characters are cut off. A window with no title, or no
            // foreground window, gives NOTFOUND.
            if (Common.GetWindowText(MyHandle, Title, 256) > 0) 
                return Title.ToString();
			return NOTFOUND;
        }
		
		//Ermittelt das Windows-Verzeichnis 
		public static string GetWindowsOrdner()
        {
			// 260 matches the Windows MAX_PATH limit.
			StringBuilder buffer = new StringBuilder(260);
            Common.GetWindowsDirectory(buffer,260);
			return buffer.ToString();
		}

		/// <summary>
		/// Turns every comma into a point, for example "3,14" becomes "3.14".
		/// </summary>
		public static string Comma2Point(string s)
		{
			string Result="";
			foreach(char c in s)
				if (c==',') Result+='.'; else Result+=c;
			return Result;
		}
		
		public static void SetString( System.Windows.Forms.Label obj, ResourceManager rm )
		{
			try
			{
				// The control's Name is the resource key. Any exception, including a null rm,
				// blanks the text.
				obj.Text = rm.GetString(obj.Name);
			} catch
			{ obj.Text = "";}
		}
		public static void SetString( System.Windows.Forms.ToolStripItem obj, ResourceManager rm )
		{
			try
			{
				obj.Text = rm.GetString(obj.Name);
			} catch
			{ obj.Text = "";}
		}
		public static void SetString( System.Windows.Forms.Button obj, ResourceManager rm )
		{
			try
			{
				obj.Text = rm.GetString(obj.Name);
			} catch
			{ obj.Text = "";}
		}
		public static void SetString( System.Windows.Forms.GroupBox obj, ResourceManager rm )
		{
			try
			{
				obj.Text = rm.GetString(obj.Name);
			} catch
			{ obj.Text = "";}
		}
		public static void SetString( System.Windows.Forms.CheckBox obj, ResourceManager rm )
		{
			try
			{
				obj.Text = rm.GetString(obj.Name);
			} catch
			{ obj.Text = "";}
		}
		public static void SetString( System.Windows.Forms.RadioButton obj, ResourceManager rm )
		{
			try
			{
				obj.Text = rm.GetString(obj.Name);
			} catch
			{ obj.Text = "";}
		}

		public static string GetString(string name, ResourceManager rm)
		{
			// A null rm hands back the key itself. A failed lookup gives an empty string, and a
			// missing key gives whatever ResourceManager returns for it.
			if (rm==null) return name;
			string Result;
			try
			{
				Result=rm.GetString(name);
			} catch
			{
				Result="";
			}
			return Result;
		}
		
		//Wandelt einen String in ein Bytearray um
		public static byte[] String2ByteArray(string s)
		{
			List<byte> L = new List<byte>();
			foreach (char c in s)
			L.Add((byte)c);
			return L.ToArray();
		}
		
		//wandelt ein Bytearray in einen String um
		public static string ByteArray2String(byte[] array)
		{
			string neu="";
			foreach(byte b in array)
				neu+=(char)b;
			return neu;
		}

		//True when the reply holds all of the definite-length block "#<n><length><data>" that it
		//announces, or holds no such block: a data byte of 10 (LF) can end a chunk before the
		//block ends.
		public static bool BlockComplete(List<byte> reply)
		{
			int start = reply.IndexOf((byte)'#');
			int digits = start >= 0 && start + 1 < reply.Count ? reply[start + 1] - '0' : 0;
			int length;
			if (digits < 1 || digits > 9 || start + 2 + digits > reply.Count
				|| !int.TryParse(Encoding.ASCII.GetString(reply.GetRange(start + 2, digits).ToArray()), out length))
				return true;
			return reply.Count > start + 2 + digits + length;
		}

		//Liest aus dem String 'source' die Zeichen bis zum Auftauchen von 'to' und entfernt diese aus 'source'
		public static string Readto(ref string source, string to)
		{
			// Example: source "A;B", to ";" returns "A" and leaves source as "B". If 'to' never
			// occurs, everything is returned and source ends empty.
			string t="";
			while (!source.StartsWith(to))
			{
				if (source=="") break;
				t+=source[0];
				source=source.Remove(0, 1);
			}
			if (source.Length>=to.Length) source=source.Remove(0, to.Length);
			return t;
		}
		//Liest aus dem String 'source' die Zeichen bis zum Auftauchen von 'to' und entfernt diese aus 'source'
		public static string Dropto(string source, string to)
		{
			// Example: "A;B" with ";" returns "B". If 'to' never occurs, the result is empty.
			while (!source.StartsWith(to))
			{
				if (source=="") break;
				source=source.Remove(0, 1);
			}
			if (source.Length>=to.Length) source=source.Remove(0, to.Length);
			return source;
		}

		//prüft, ob in dem Byte (Zahl) das angegebene Bit gesetzt ist (wahr) oder nicht (false)
		public static bool GetWertAnStelle(ushort wert, byte Stelle)
		{
			// >> = shift right spaltet die Zahl nach rechts auf, an Bit...
			// & dann bitweises Und ..
			if ((wert >> Stelle & 1) == 1)
			{
			    return true;
			}
			else
			{
			    return false;
			}
		}
		
		//Ruft eine Hilfedatei auf
		//bei Language=null wird keine Hilfe aufgerufen,
		//ansonsten zum deutschen oder zum englischen Hilfetext gesprungen
		public static void ExplorerCallHelp(Control control, string Language, string Topic)
		{
			if(Language!=null) {
				Language=Language.ToLower();
				// Any other non-null language opens the English help.
				if(Language == "de-de" || Language == "de" || Language == "deutsch" || Language == "german")
					Help.ShowHelp(control, "Help\\Deutsch.chm", HelpNavigator.Topic, Topic);
				else
					Help.ShowHelp(control, "Help\\Englisch.chm", HelpNavigator.Topic, Topic);
			}
		}

		public static void ExplorerCallHelp(Control control, string Language, ExplorerHelpTopics Topic)
		{
			string HTopic=""; //hier kommt der Link für die Hilfe an
			// Each enum value needs its own case here, or HTopic stays at its initial value.
			switch (Topic)
			{
				case ExplorerHelpTopics.HMExplorer:		HTopic="HMExplorer\\Hilfe für HMExplorer.htm"; break;
				case ExplorerHelpTopics.PriraRel:	HTopic="Arbitrary\\Hilfe fuer PriraRel.htm"; break;
				case ExplorerHelpTopics.HMTerminal:		HTopic="Terminal\\Hilfe für HMTerminal.htm"; break;
				case ExplorerHelpTopics.HMSettings:		HTopic="Settings\\Hilfe für „HMSettings“.htm"; break;
				case ExplorerHelpTopics.Screenshot:		HTopic="Screenshot\\Hilfe für CopyDisplay.htm"; break;
				case ExplorerHelpTopics.PreComEMC_General:		HTopic="HM PreCom EMC\\General.html"; break;
				case ExplorerHelpTopics.PreComEMC_FileFormats:	HTopic="HM PreCom EMC\\Data file formats.html"; break;
				case ExplorerHelpTopics.PreComEMC_PreCom:		HTopic="HM PreCom EMC\\HMPreCOMEMC.html"; break;
				case ExplorerHelpTopics.PreComEMC_Marker:		HTopic="HM PreCom EMC\\Marker.html"; break;
				case ExplorerHelpTopics.PreComEMC_Messung:		HTopic="HM PreCom EMC\\Messung.html"; break;
				case ExplorerHelpTopics.PreComEMC_Peaks:		HTopic="HM PreCom EMC\\Peaks.html"; break;
				case ExplorerHelpTopics.PreComEMC_Setup:		HTopic="HM PreCom EMC\\setup.html"; break;
				case ExplorerHelpTopics.HMCSV:			HTopic="CSV\\Hilfe für CSV.htm"; break;
			}

			ExplorerCallHelp(control, Language, HTopic);
		}
		#endregion
	}
}
