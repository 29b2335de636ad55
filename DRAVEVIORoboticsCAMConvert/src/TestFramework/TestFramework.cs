/*
 * Provides a small test framework driven by attributes. Marker attributes tag test classes, setup,
 * cleanup and test methods. TestCase holds one method's reflection data, run flags, assert
 * counters and elapsed time, and derives its displayed result and strings from them. Assert
 * methods reduce each check to a boolean, count it against TestRunner.Runner.CurrentTestCase, and
 * throw AssertException on the first false check.
 */
namespace DRAVEVIO.Robotics.CAMConvert.TestFramework
{
    using System;
    using System.Reflection;

    #region Asserts / 検証

    /// <summary>
    /// 検証処理クラス
    /// </summary>
    public class Assert
    {
        /// <summary>
        /// trueであることを検証します
        /// </summary>
        /// <param name="condition">条件</param>
        public static void IsTrue(bool condition)
        {
            Validate(condition);
        }

        /// <summary>
        /// falseであることを検証します
        /// </summary>
        /// <param name="condition">条件</param>
        public static void IsFalse(bool condition)
        {
            Validate(!condition);
        }

        /// <summary>
        /// nullであることを検証します
        /// </summary>
        /// <param name="value">オブジェクト</param>
        public static void IsNull(object value)
        {
            Validate(value == null);
        }

        /// <summary>
        /// nullではないことを検証します
        /// </summary>
        /// <param name="value">オブジェクト</param>
        public static void IsNotNull(object value)
        {
            Validate(value != null);
        }

        /// <summary>
        /// 等しいことを検証します
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="expected">制約</param>
        /// <param name="actual">実際</param>
        public static void AreEqual<T>(T expected, T actual)
        {
            // object.Equals treats two nulls as equal and compares boxed values by value. For
            // example, AreEqual(3, 3) passes.
            Validate(object.Equals(expected, actual));
        }

        /// <summary>
        /// 等しくないことを検証します
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="expected">制約</param>
        /// <param name="actual">実際</param>
        public static void AreNotEqual<T>(T expected, T actual)
        {
            Validate(!object.Equals(expected, actual));
        }

        /// <summary>
        /// 検証します
        /// </summary>
        /// <param name="condition">条件</param>
        /// <exception cref="AssertException">AssertException</exception>
        private static void Validate(bool condition)
        {
            // Without a current test case the check is neither counted nor thrown, even when the
            // condition is false.
            TestCase ctc = TestRunner.Runner.CurrentTestCase;
            if (ctc != null)
            {
                ctc.AssertCount++;
                if (condition)
                {
                    ctc.PassedAssertCount++;
                }
                else
                {
                    // AssertCount is already incremented but PassedAssertCount is not. For
                    // example, if the second of three asserts fails, the counts stop at 2 and 1
                    // and Result becomes Failed.
                    throw new AssertException();
                }
            }
        }
    }

    /// <summary>
    /// AssertExceptionクラス
    /// </summary>
    public class AssertException : Exception
    {
    }

    #endregion Asserts / 検証

    #region TestCase / テストケース

    /// <summary>
    /// TestCaseクラス
    /// </summary>
    public class TestCase
    {
        #region プロパティ

        /// <summary>
        /// 検定合格数
        /// </summary>
        public int PassedAssertCount { get; set; }

        /// <summary>
        /// 検定総数
        /// </summary>
        public int AssertCount { get; set; }

        /// <summary>
        /// テストクラス型情報
        /// </summary>
        public Type Class { get; set; }

        /// <summary>
        /// テストメソッド
        /// </summary>
        public MethodInfo Method { get; set; }

        /// <summary>
        /// テスト前処理メソッド
        /// </summary>
        public MethodInfo TestInitialize { get; set; }

        /// <summary>
        /// テスト後処理メソッド
        /// </summary>
        public MethodInfo TestCleanup { get; set; }

        /// <summary>
        /// 実行済み
        /// </summary>
        public bool Runned { get; set; }

        /// <summary>
        /// 例外発生
        /// </summary>
        public bool ExceptionThrown { get; set; }

        /// <summary>
        /// 経過時間
        /// </summary>
        public TimeSpan Elapsed { get; set; }

        #endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="type">Class</param>
        /// <param name="method">Method</param>
        public TestCase(Type type, MethodInfo method)
        {
            this.Class = type;
            this.Method = method;
            this.AssertCount = 0;
            this.PassedAssertCount = 0;
            this.Runned = false;
            this.ExceptionThrown = false;
            // Every counter and flag starts cleared, so Result is Unknown and the display strings
            // are empty until Runned is set.
            this.Elapsed = new TimeSpan(0);
        }

        /// <summary>
        /// Result
        /// </summary>
        public Result Result
        {
            get
            {
                // A run passes only if no exception was recorded and every counted assert passed.
                // A run with zero asserts and no exception also counts as Passed.
                if (this.Runned)
                {
                    if (!this.ExceptionThrown && this.PassedAssertCount == this.AssertCount)
                    {
                        return Result.Passed;
                    }
                    else
                    {
                        return Result.Failed;
                    }
                }
                else
                {
                    return Result.Unknown;
                }
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get
            {
                return this.Method.Name;
            }
        }

        /// <summary>
        /// Source
        /// </summary>
        public string Source
        {
            get
            {
                // The name is built from the test class name, for example a class named Foo gives
                // Foo.cs.
                return string.Format("{0}.cs", this.Class.Name);
            }
        }
        
        /// <summary>
        /// 検定数
        /// </summary>
        public string Asserts
        {
            get
            {
                if (this.Runned)
                {
                    // Shows passed over total, for example "2 / 3".
                    return string.Format("{0} / {1}", this.PassedAssertCount, this.AssertCount);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 経過時間
        /// </summary>
        public string ElapsedString
        {
            get
            {
                if (this.Runned)
                {
                    // Shows only the hours, minutes and seconds components, so whole days are
                    // dropped. For example, 1 day 2 hours displays as 02:00:00.
                    return this.Elapsed.ToString(@"hh\:mm\:ss");
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }

    #endregion TestCase / テストケース

    #region Attributes / 属性

    /// <summary>
    /// テストクラスを表します
    /// </summary>
    public class TestClass : Attribute
    {
    }

    /// <summary>
    /// テスト初期処理メソッドを表します
    /// </summary>
    public class TestInitialize : Attribute
    {
    }

    /// <summary>
    /// テスト終了処理メソッドを表します
    /// </summary>
    public class TestCleanup : Attribute
    {
    }

    /// <summary>
    /// テストメソッドを表します
    /// </summary>
    public class TestMethod : Attribute
    {
    }

    #endregion Attributes / 属性
}
