/*
 * Discovers test methods by reflection and runs them in sequence, recording per-test and total
 * elapsed time. ParseTests scans the executing assembly for classes marked TestClass, and
 * ParseType turns each public method marked TestMethod into a TestCase that shares the class's
 * first TestInitialize and TestCleanup methods. Run executes a list of cases on fresh
 * uninitialized instances, setting CurrentTestCase while each runs and recording any exception as
 * a failure flag. Initialize rebuilds TestCases from the assembly and carries earlier results
 * over.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace DRAVEVIO.Robotics.CAMConvert.TestFramework
{
    public class TestRunner
    {
        /// <summary>
        /// Created on first access and reused afterwards; the private constructor means no other
        /// instance can be made.
        /// </summary>
        public static TestRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    runner = new TestRunner();
                }
                return runner;
            }
        }

        private static TestRunner runner;

        private TestRunner()
        {
            TestCases = new List<TestCase>();
        }

        public List<TestCase> TestCases
        {
            get;
            set;
        }

        public TestCase CurrentTestCase
        {
            get; set;
        }

        public TimeSpan Elapsed
        {
            get;
            set;
        }

        public string ElapsedString
        {
            get 
            {
                // Uses only the hours component, so days and fractions are dropped: 75.6 seconds
                // prints 00:01:15 and 26 hours prints 02:00:00.
                return Elapsed.ToString(@"hh\:mm\:ss");
            }
        }

        public List<TestCase> ParseType(Type t)
        {
            List<TestCase> list = new List<TestCase>();

            // GetMethods with no flags returns public instance and static methods, including
            // inherited ones, so non-public test methods are never found.
            var methods = t.GetMethods();
            MethodInfo testInitializeMethodInfo = null;
            MethodInfo testCleanupMethodInfo = null;
            // Any exception from these lookups leaves both hooks null and discovery continues, so
            // the tests then run without setup or cleanup.
            try
            {
                testInitializeMethodInfo = methods.FirstOrDefault((item => Attribute.IsDefined(item, typeof(TestInitialize))));
                testCleanupMethodInfo = methods.FirstOrDefault((item => Attribute.IsDefined(item, typeof(TestCleanup))));
            }
            catch { }

            foreach (var m in methods)
            {
                if (Attribute.IsDefined(m, typeof(TestMethod)))
                {
                    TestCase testCase = new TestCase(t, m);
                    testCase.TestInitialize = testInitializeMethodInfo;
                    testCase.TestCleanup = testCleanupMethodInfo;
                    list.Add(testCase);
                }
            }

            return list;
        }

        #region methods for tests, based on reflection
        public List<TestCase> ParseTests()
        {
            var testClasses = from t in Assembly.GetExecutingAssembly().GetTypes()
                              where t.IsClass && Attribute.IsDefined(t, typeof(TestClass))
                              select t;

            List<TestCase> list = new List<TestCase>();
            var testClassList = testClasses.ToList();

            foreach (var testClass in testClassList)
            {
                list.AddRange(ParseType(testClass));
            }
            return list;
        }

        /// <summary>
        /// Run testcases
        /// </summary>
        /// <param name="testCases"></param>
        public void Run(List<TestCase> testCases)
        {
            var totalClock = new Stopwatch();
            totalClock.Start();
            foreach (var tc in testCases)
            {
                Log(tc.Method.Name);
                var localClock = new Stopwatch();
                localClock.Start();

                CurrentTestCase = tc;

                tc.Runned = true;
                tc.ExceptionThrown = false;
                tc.AssertCount = 0;
                tc.PassedAssertCount = 0;

                try
                {
                    // GetUninitializedObject skips constructors and field initializers, so
                    // instance state comes only from TestInitialize, and each test gets a new
                    // object.
                    var obj = FormatterServices.GetUninitializedObject(tc.Class);
                    if (tc.TestInitialize != null)
                        tc.TestInitialize.Invoke(obj, null);

                    // If initialize throws, the test and cleanup are skipped; if the test throws,
                    // cleanup is skipped. Reflection wraps such failures in
                    // TargetInvocationException, which the catch below records.
                    tc.Method.Invoke(obj, null);

                    if (tc.TestCleanup != null)
                        tc.TestCleanup.Invoke(obj, null);
                }
                catch (Exception) 
                {
                    tc.ExceptionThrown = true;
                }
                localClock.Stop();
                // Per-test time includes initialize and cleanup.
                tc.Elapsed = localClock.Elapsed;
            }

            CurrentTestCase = null;
            totalClock.Stop();
            Elapsed = totalClock.Elapsed;
        }

        /// <summary>
        ///  Parse test cases 
        /// </summary>
        public void Initialize()
        {
            // Rediscovery creates new TestCase objects. Earlier results are matched by method name
            // alone, so same-named methods in different classes all take the first match, and
            // Runned, the exception flag and the assert counts are copied.
            var oldTestList = TestCases;
            TestCases = this.ParseTests();
            // On the first call TestCases is the empty list made by the constructor, so nothing is
            // copied.
            foreach (var testCase in oldTestList)
            {
                var tmp = TestCases.Find(item => item.Method.Name == testCase.Method.Name);
                if (tmp != null)
                {
                    tmp.Runned = testCase.Runned;
                    tmp.ExceptionThrown = testCase.ExceptionThrown;
                    tmp.PassedAssertCount = testCase.PassedAssertCount;
                    tmp.AssertCount = testCase.AssertCount;
                }
            }
        }

        public static void Log(string format, params object[] args)
        {

        }
        #endregion
    }
}
