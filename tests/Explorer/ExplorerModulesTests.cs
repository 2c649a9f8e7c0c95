/*
 * Checks that the explorer hands the chosen instrument's IO to the real PriraRel and Terminal
 * modules. StartWith registers a timer that answers FormStartWith with the module whose ModulName
 * matches. It then starts the device and returns the single open form of the module's type. Field
 * reads private members by reflection, so the test can compare the IO a module holds with the
 * device's own IO.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalsavik;
using HMExplorer;
using Xunit;

namespace Tests.Explorer
{
    public class ExplorerModulesTests
    {
        static object Field(object o, string name)
        {
            BindingFlags all = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            FieldInfo f = o.GetType().GetField(name, all);
            // Falls back to a property of that name; a name that is neither a field nor a property
            // makes GetProperty return null and the call throws.
            return f != null ? f.GetValue(o) : o.GetType().GetProperty(name, all).GetValue(o);
        }

        static T StartWith<T>(ExplorerHost x, HItem dev, string modul) where T : Form
        {
            HItem m = x.Items.Single(h => h.ModulName == modul);
            // The handler must be registered before StartAppOrDevice, because that call shows the
            // dialog and the timer ticks inside its message loop.
            ExplorerHost.OnDialog("FormStartWith", f => { ((FormStartWith)f).lModuls.SelectedItem = m.ModulLabel; ((FormStartWith)f).bStart.PerformClick(); });
            x.Form.StartAppOrDevice(dev.Item, false);
            return Application.OpenForms.OfType<T>().Single();
        }

        [Fact]
        public void StartsPriraRelAndTerminalWithTheChosenInstrument()
        {
            using (ExplorerHost x = new ExplorerHost())
            {
                x.StartWithInstrument("HMF2550");
                HItem dev = x.Find("HMF2550");

                Form prira = StartWith<global::PriraRel.FreqArbitraryForm>(x, dev, "PriraRel.dll:PriraRel.FreqArbitraryForm");
                Assert.Same(dev.IO, ((global::TalteVan.HMDevice)Field(prira, "Device")).Functiongenerator.IO);
                prira.Close();
                Assert.True(ExplorerHost.WaitFor(() => !dev.IO.IsBusy));   // the explorer starts one module a device

                Form terminal = StartWith<global::Terminal.TerminalForm>(x, dev, "Terminal.dll:Terminal.TerminalForm");
                Assert.Same(dev.IO, Field(Field(terminal, "Worker"), "IO"));
            }
        }
    }
}
