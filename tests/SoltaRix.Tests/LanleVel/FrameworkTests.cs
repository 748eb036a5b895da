/*
 * Tests the LanleVel framework's event aggregator, command, container, language loading and
 * logging. Most of these keep static or singleton state, so each test undoes what it changes:
 * handlers are removed in finally, the language folder is restored, and logging is switched off
 * again. The class shares the "LanguageHelper" collection with LanguagePackageTests so that the
 * two never change LanguageHelper at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Xunit;

namespace SoltaRix.Tests.LanleVel
{
    [Collection("LanguageHelper")]
    public class FrameworkTests
    {
        /// <summary>
        /// These empty types only serve as distinct payload types, so
        /// EventAggregator&lt;PayloadA&gt; and EventAggregator&lt;PayloadB&gt; are separate
        /// instances.
        /// </summary>
        public class PayloadA
        {
        }

        public class PayloadB
        {
        }

        public interface IGreeter
        {
        }

        public class Greeter : IGreeter
        {
        }

        [Fact]
        public void PublishReachesEverySubscriberOfThatPayloadTypeOnly()
        {
            var received = new List<string>();
            var sender = new object();
            var args = new PayloadA();
            // A handler records "wrong" unless the sender and the payload arrive as the same
            // objects that were published. The expected list also fixes the calling order to the
            // order of subscription.
            Action<object, PayloadA> first = (s, e) => received.Add(s == sender && e == args ? "first" : "wrong");
            Action<object, PayloadA> second = (s, e) => received.Add(s == sender && e == args ? "second" : "wrong");
            Action<object, PayloadB> other = (s, e) => received.Add("other");
            EventAggregator<PayloadA>.Instance.Event += first;
            EventAggregator<PayloadA>.Instance.Event += second;
            EventAggregator<PayloadB>.Instance.Event += other;
            try
            {
                EventAggregator<PayloadA>.Instance.Publish(sender, args);
            }
            finally
            {
                // Removing the handlers in finally keeps them out of the shared singletons even
                // when Publish throws.
                EventAggregator<PayloadA>.Instance.Event -= first;
                EventAggregator<PayloadA>.Instance.Event -= second;
                EventAggregator<PayloadB>.Instance.Event -= other;
            }
            Assert.Equal(new[] { "first", "second" }, received);
        }

        [Fact]
        public void DelegateCommandHandsTheParameterToCanExecuteAndExecute()
        {
            string tested = null;
            string executed = null;
            // The results show that the predicate gets each CanExecute argument: "go" gives true,
            // "stop" gives false, and tested ends up as "stop". Execute gets its own argument,
            // "run".
            var command = new DelegateCommand<string>(p => executed = p, p => { tested = p; return p == "go"; });

            Assert.True(command.CanExecute("go"));
            Assert.False(command.CanExecute("stop"));
            command.Execute("run");
            Assert.Equal("stop", tested);
            Assert.Equal("run", executed);
        }

        [Fact]
        public void ResolveAfterRegisterGivesOneSharedInstanceOfTheRegisteredClass()
        {
            // The registration is static. Two Resolve calls give the same Greeter object.
            IocContainer.Register<IGreeter, Greeter>();

            IGreeter first = IocContainer.Resolve<IGreeter>();
            Assert.IsType<Greeter>(first);
            Assert.Same(first, IocContainer.Resolve<IGreeter>());
        }

        [Fact]
        public void LoadLanguageOfAPackageInTheFolderChangesCurrentPackage()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The file name without its extension, "xx-test", is the key used by both
            // ReadCacheByString and LoadLanguage.
            File.WriteAllText(Path.Combine(folder, "xx-test.xml"),
                "<Language Name=\"Test\"><Item Key=\"Key_Common_Confirm\" Value=\"Confirm-x\" /></Language>");
            string oldFolder = LanguageHelper.LanguageFolder;
            LanguageHelper.LanguageFolder = folder;
            try
            {
                LanguageHelper.ReadCacheByString("xx-test");
                LanguageHelper.LoadLanguage("xx-test");
            }
            finally
            {
                LanguageHelper.LanguageFolder = oldFolder;
                Directory.Delete(folder, true);
            }
            // These asserts read the package that is already loaded, so they still hold after the
            // finally block has restored the folder and deleted the file.
            Assert.Equal("xx-test", LanguageHelper.CurrentLanguage);
            Assert.Equal("Confirm-x", LanguageHelper.CurrentPackage["Key_Common_Confirm"]);
        }

        [Fact]
        public void LogHelperWritesTheFileNamedAfterTheAppWhenEnabled()
        {
            string appName = "LanleVelTest" + Guid.NewGuid().ToString("N");
            // The log is expected at LocalApplicationData/<AppName>/Log/<AppName>.log. The GUID in
            // the app name keeps each run's folder separate.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appName);
            LogHelper.LogHelperInit(new LogParamModel { AppName = appName, IsLogEnabled = true });
            try
            {
                LogHelper.LogInfo("hello log");
                Assert.Contains("hello log", File.ReadAllText(Path.Combine(folder, "Log", appName + ".log")));
            }
            finally
            {
                // Logging is switched off again before the folder is deleted, so later log calls
                // are not meant to write there.
                LogHelper.LogHelperInit(new LogParamModel { AppName = appName, IsLogEnabled = false });
                Directory.Delete(folder, true);
            }
        }
    }
}
