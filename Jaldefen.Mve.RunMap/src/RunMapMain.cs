using System;
using System.Threading;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.RunMap
{
    internal class RunMapMain
    {
        [STAThread]
        private static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console
                    .WriteLine("Invalid number of arguments.");
                Console
                    .WriteLine("Usage example: \"RunMap.exe mymap.xml\"");
                return;
            }

            // Result windows get their own message loop here, so the pipeline can keep running on
            // the main thread while they stay responsive.
            Thread thForms = new Thread(new ThreadStart(ThreadProc));
            // Windows Forms needs a single-threaded apartment, so the state must be set before
            // Start; it cannot be changed once the thread runs.
            thForms.SetApartmentState(ApartmentState.STA);
            thForms.Start();
            // Waits for the host: creating it reads the config and measures fonts on the forms
            // thread, which must not meet the same work here. Kept, as the getter waits again once
            // the loop has ended.
            FormsHost formsHost = Globals.FormsHost;

            Runtime runtime = new Runtime();

            RMConfig rmConfig = new RMConfig();

            runtime.DisplayModuleRunningTime =
                rmConfig.GetAppSettingsBoolValue("ShowRunningTime", false);

            MapModule map = new MapModule();
            try
            {
                map.LoadFromXML(args[0]);
                runtime.Map = map;
                runtime.Execute(map.NRuns);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                // Saved in finally so the setting persists even when loading or running the map
                // throws.
                rmConfig.SetAppSettingsEntry("ShowRunningTime",
                    runtime.DisplayModuleRunningTime);
                Console.WriteLine("Konec");
                Console.WriteLine("Waitng for forms...");
                // With no window left open nothing would end the message loop, and the Join below
                // would wait forever; closed here so a failed map ends too.
                if (formsHost.ActiveFormsCount == 0)
                    formsHost.Close();
                // Keeps the process alive until every result window is closed.
                thForms.Join();
            }
        }

        private static void ThreadProc()
        {
            Globals.FormsHost = new FormsHost();
            // Ends the message loop once the last form closes, which is what lets the Join return.
            Globals.FormsHost.CloseWithLastForm = true;
            System.Windows.Forms.Application.Run(Globals.FormsHost);
        }
    }
}
