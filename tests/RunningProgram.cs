using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using NUnit.Framework;

namespace DORTATOR.Tests
{
    /// <summary>
    /// A program started from the output folder, as the README starts it, or from another folder
    /// with its own Config/; "q" on its input ends it.
    /// </summary>
    public class RunningProgram : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        public RunningProgram(string file, string args, string readyText, string folder = null)
        {
            bool mono = file.EndsWith(".exe") && Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : file, mono ? file + " " + args : args);
            psi.WorkingDirectory = folder ?? AppDomain.CurrentDomain.BaseDirectory;
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            _process = Process.Start(psi);
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            Assert.IsTrue(WaitFor(readyText), file + " did not start:" + Environment.NewLine + Output);
        }

        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        public bool WaitFor(string text)
        {
            return Wait.Until(() => Output.Contains(text), 20);
        }

        public void Dispose()
        {
            if (_process.HasExited)
                return;
            _process.StandardInput.WriteLine("q");
            if (!_process.WaitForExit(3000))
                _process.Kill();
        }
    }

    public static class Wait
    {
        /// <summary>Checks done, then again every 100 ms until it holds or the seconds run out.</summary>
        public static bool Until(Func<bool> done, int seconds)
        {
            bool held = done();
            for (int i = 0; i < seconds * 10 && !held; i++)
            {
                Thread.Sleep(100);
                held = done();
            }
            return held;
        }
    }

    /// <summary>
    /// The MMQ server, running for every test of this assembly.
    /// </summary>
    [SetUpFixture]
    public class MessageQueueServer
    {
        private RunningProgram _mmq;

        [OneTimeSetUp]
        public void Start()
        {
            _mmq = new RunningProgram("MMQ.exe", "", "Data GW Started");
        }

        [OneTimeTearDown]
        public void Stop()
        {
            _mmq.Dispose();
        }
    }
}
