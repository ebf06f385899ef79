/*
 * Stand-in for the Burn engine (native Windows code, not rebuilt here): the IBootstrapperEngine that
 * the BA calls. It keeps the bundle's variables, and runs Detect, Plan and Apply on its own thread,
 * as Burn does, calling the BA back through IBootstrapperApplication. Nothing is installed: Apply
 * reports a few progress steps and writes the bundle's registration record (or removes it on
 * uninstall), which the next Detect reads as "installed".
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BurnHost
{
    public class BurnEngine : MarshalByRefObject, IBootstrapperEngine
    {
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_NOTIMPL = unchecked((int)0x80004001);
        private const int ERROR_INSTALL_USEREXIT = unchecked((int)0x80070642);

        private readonly Bundle _bundle;
        private readonly string _registrationPath;
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private IBootstrapperApplication _application;
        private LaunchAction _plannedAction;
        private int _exitCode;

        public BurnEngine(Bundle bundle, string registrationPath)
        {
            _bundle = bundle;
            _registrationPath = registrationPath;
        }

        /// <summary>
        /// Creates the BA through BootstrapperApplicationFactory, which reads the BootstrapperCore.config
        /// of this domain, starts it, and runs the engine's thread until the BA calls Quit; returns the
        /// exit code.
        /// </summary>
        public int Run()
        {
            Command command = new Command();
            _application = new BootstrapperApplicationFactory().Create(this, ref command);
            Thread engineThread = new Thread(() =>
            {
                foreach (Action message in _queue.GetConsumingEnumerable())
                    message();
            });
            engineThread.Name = "EngineThread";
            engineThread.Start();
            _application.OnStartup();
            engineThread.Join();
            return _exitCode;
        }

        public void Detect(IntPtr hwndParent)
        {
            _queue.Add(() =>
            {
                bool installed = File.Exists(_registrationPath);
                Log(LogLevel.Standard, "Detect: bundle " + (installed ? "installed" : "not installed"));
                // Detect here reports only begin and complete, and takes installed from whether
                // the registration file exists. Burn also calls back for each package and for any
                // related bundle it finds.
                _application.OnDetectBegin(installed, _bundle.Packages.Count);
                _application.OnDetectComplete(0);
            });
        }

        public void Plan(LaunchAction action)
        {
            _queue.Add(() =>
            {
                Log(LogLevel.Standard, "Plan: " + action);
                _plannedAction = action;
                // Plan here reports only begin and a zero status. Burn also calls back for each
                // package it plans.
                _application.OnPlanBegin(_bundle.Packages.Count);
                _application.OnPlanComplete(0);
            });
        }

        public void Apply(IntPtr hwndParent)
        {
            _queue.Add(() =>
            {
                Log(LogLevel.Standard, "Apply: " + _plannedAction);
                int status = 0;
                if (_application.OnApplyBegin() == Result.Cancel)
                    status = ERROR_INSTALL_USEREXIT;
                // Apply here has no cache phase, so the BA's CacheAcquireProgress handler is not
                // raised, whereas Burn reports caching progress as well. A Cancel answer ends the
                // loop and leaves the registration file as it was, where Burn rolls back what it
                // has executed.
                for (int step = 1; step <= _bundle.Packages.Count && status == 0; step++)
                {
                    int percentage = step * 100 / _bundle.Packages.Count;
                    if (_application.OnProgress(percentage, percentage) == Result.Cancel ||
                        _application.OnExecuteProgress(_bundle.Packages[step - 1].Id, 100, percentage) == Result.Cancel)
                        status = ERROR_INSTALL_USEREXIT;
                }
                if (status == 0)
                {
                    if (_plannedAction == LaunchAction.Uninstall)
                        File.Delete(_registrationPath);
                    else
                        File.WriteAllLines(_registrationPath, FormatVariables());
                }
                Log(LogLevel.Standard, string.Format("Apply complete: 0x{0:X8}", status));
                _application.OnApplyComplete(status, ApplyRestart.None);
            });
        }

        public void Quit(int dwExitCode)
        {
            _exitCode = dwExitCode;
            _queue.CompleteAdding();
        }

        public void Log(LogLevel level, string wzMessage)
        {
            // Messages go to the console here, whereas Burn writes them to the bundle's log file.
            Console.WriteLine("[{0}] {1}", level, wzMessage);
        }

        public void CloseSplashScreen()
        {
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!_bundle.Variables.TryGetValue(wzVariable, out value))
                return E_NOTFOUND;
            value = value ?? string.Empty;
            // Burn's buffer rule: a buffer shorter than the text and its terminator gets E_MOREDATA
            // and the length it needs.
            if (pcchValue < value.Length + 1)
            {
                pcchValue = value.Length + 1;
                return E_MOREDATA;
            }
            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            pcchValue = value.Length;
            return 0;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            _bundle.Variables[wzVariable] = wzValue == IntPtr.Zero ? null : Marshal.PtrToStringUni(wzValue);
        }

        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            // Only [NAME] references made of word characters are replaced. Burn's formatter also
            // handles escapes such as [\[].
            string formatted = Regex.Replace(wzIn, @"\[(\w+)\]", match =>
            {
                string value;
                return _bundle.Variables.TryGetValue(match.Groups[1].Value, out value) ? value : string.Empty;
            });
            if (pcchOut < formatted.Length + 1)
            {
                pcchOut = formatted.Length + 1;
                return E_MOREDATA;
            }
            wzOut.Clear().Append(formatted);
            pcchOut = formatted.Length;
            return 0;
        }

        private string[] FormatVariables()
        {
            string[] lines = new string[_bundle.Variables.Count + 1];
            lines[0] = "DisplayName=" + _bundle.DisplayName;
            int i = 1;
            foreach (var variable in _bundle.Variables)
                lines[i++] = variable.Key + "=" + variable.Value;
            return lines;
        }

        // The BA calls none of these.
        public void GetPackageCount(out int pcPackages) { pcPackages = _bundle.Packages.Count; }
        /// <summary>
        /// Numeric and version variables, conditions, sources, updates, elevation and embedded
        /// messages are not handled here, while Burn supports them.
        /// </summary>
        public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return E_NOTIMPL; }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return E_NOTIMPL; }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return E_NOTIMPL; }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotSupportedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        public int Elevate(IntPtr hwndParent) { return E_NOTIMPL; }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
    }
}
