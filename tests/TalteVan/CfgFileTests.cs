/*
 * Round-trips settings through CfgFile. Section and key are found in any letter case, text holding
 * ';', ':' and '\' comes back whole, and the typed getters parse integers, booleans and ListView
 * View names. Keys before the first header belong to section "". A missing value reads as "" and
 * makes the typed getters throw. Saving after setValue keeps the earlier lines in place.
 */
using System;
using System.IO;
using System.Windows.Forms;
using HConfiguration;
using Xunit;

namespace Tests.TalteVan
{
    public class CfgFileTests
    {
        [Fact]
        public void KeepsWhatCallersWriteAndReadsItBackAsTheyRead()
        {
            string path = Path.GetTempFileName();
            try
            {
                // as HMExplorer writes its settings: mixed case, values with ';', ':' and '\', a View
                CfgFile cfg = new CfgFile(path);
                cfg.setValue("ModulUser", "0", @"C:\x\Terminal.dll;label;a=b");
                cfg.setValue("ModulUser", "modulcount", "1");
                cfg.setValue("0", "MenuShow", "True");
                cfg.setValue("0", "Viewmode", View.Details.ToString());
                cfg.setValue("0", "startX", "12");
                cfg.Save();

                CfgFile back = new CfgFile(path);
                // Written as "ModulUser" and read as "moduluser", so lookup ignores case.
                Assert.Equal(@"C:\x\Terminal.dll;label;a=b", back.getValue_String("moduluser", "0"));
                Assert.Equal(1, back.getValue_INT32("moduluser", "MODULCOUNT"));
                Assert.True(back.getValue_Bool("0", "menushow"));
                // The enum is stored by its name "Details" and parsed back to View.Details.
                Assert.Equal(View.Details, back.getValue_ListView("0", "Viewmode"));
                Assert.Equal(12, back.getValue_INT32("0", "startX"));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void KeysBeforeAnyHeaderAreSectionEmptyAndMissingValuesFailAsCallersExpect()
        {
            string path = Path.GetTempFileName();
            try
            {
                // timing.dat is a hand-made file without sections, read with section ""
                File.WriteAllText(path, "Wait_SetPRE_After_Any=7\n[3]\nIP=127.0.0.1\n");
                CfgFile cfg = new CfgFile(path);
                Assert.Equal(7, cfg.getValue_INT32("", "Wait_SetPRE_After_Any"));
                Assert.Equal("127.0.0.1", cfg.getValue_String("3", "IP"));
                Assert.Equal("", cfg.getValue_String("3", "LastPort"));   // "" is the callers' "not saved" test
                Assert.Equal("", cfg.getValue_String("nosection", "IP"));
                // The missing "Port" reads as "", so the integer and boolean parses throw
                // FormatException and the View parse throws ArgumentException.
                Assert.ThrowsAny<FormatException>(() => cfg.getValue_INT32("3", "Port"));
                Assert.ThrowsAny<FormatException>(() => cfg.getValue_Bool("3", "Tray"));
                Assert.ThrowsAny<ArgumentException>(() => cfg.getValue_ListView("3", "Viewmode"));

                cfg.setValue("3", "Port", "5025");
                cfg.Save();
                string text = File.ReadAllText(path);
                // Setting a key in section "3" leaves the unsectioned first line where it was.
                Assert.StartsWith("Wait_SetPRE_After_Any=7", text);
                Assert.Equal(5025, new CfgFile(path).getValue_INT32("3", "port"));
            }
            finally { File.Delete(path); }
        }
    }
}
