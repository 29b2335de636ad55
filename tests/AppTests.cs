/*
 * Exercises shared helpers on an opened test station: the licence check, the project undo stack,
 * version parsing and comparison, and per-task attributes and serialized objects stored with the
 * station. The undo test wraps a one-element array in a change, so its value can be read after
 * each step.
 */
using System.Linq;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

namespace CAMConverter.Tests
{
    [Collection("station")]
    public class AppTests
    {
        /// <summary>
        /// Applies itself when constructed, keeping the old value before writing the new one into
        /// box[0], so Undo and Redo only switch between the two.
        /// </summary>
        class SetValue : RAUndoChange
        {
            public int[] Box; public int Old, New;
            public SetValue(int[] box, int value) : base("Set value") { Box = box; Old = box[0]; New = value; box[0] = value; }
            public override void Undo() { Box[0] = Old; base.Undo(); }
            public override void Redo() { Box[0] = New; base.Redo(); }
        }

        [Fact]
        public void LicenceIsRefusedAndLoggedOnce()
        {
            Assert.False(LicenseChecker.IsValidLicense());
            Assert.False(LicenseChecker.IsValidLicense());
            Assert.False(LicenseChecker.IsTrial());
            // The check ran twice above, yet exactly one log entry may carry the message.
            Assert.Equal(1, Logger.Messages.Count(m => m.Text.Contains("Not Found license")));
        }

        [Fact]
        public void UndoContextChangeUndoesAndRedoesThroughTheProject()
        {
            TestStation.Open();
            var context = new RAUndoContext();
            var box = new[] { 1 };
            context.AddChange(new SetValue(box, 5));
            // Undo is called on the project's undo context, not on the local one, so the change
            // added to context must be reachable from there; context.Changes empties on undo and
            // refills on redo.
            Assert.True(Project.UndoContext.Undo());
            Assert.Equal(1, box[0]);
            Assert.Empty(context.Changes);
            Assert.True(Project.UndoContext.Redo());
            Assert.Equal(5, box[0]);
            Assert.Single(context.Changes);
        }

        [Fact]
        public void VersionsParseAndCompare()
        {
            // 6.10 must rank above 6.9.9, so version parts compare as numbers rather than text;
            // text without a version gives 0, and null falls back to the current version.
            Assert.True(RAHelper.ParseVersion("6.10") > RAHelper.ParseVersion("6.9.9"));
            Assert.Equal(0, RAHelper.ParseVersion("no version here"));
            Assert.Equal(RAHelper.ParseVersion(Resources.CURRENT_VERSION_NUMBER), RAHelper.ParseVersion(null));
            Assert.Null(RAApp.ParseVersion("<h1>Downloads</h1>"));
            var app = new RAApp("Test", "Test", "6.03.01");
            // The app is at 6.03.01, so 6.4 counts as a new version and 6.3 does not.
            Assert.True(app.NewVersionReady("6.4"));
            Assert.False(app.NewVersionReady("6.3"));
        }

        [Fact]
        public void AttributesAndSerializedObjectsStayOnTheActiveTask()
        {
            Station station = TestStation.Open();
            RsTask task = station.ActiveTask;
            ObjAttributes.WriteInt(task, "Private", 1);
            ObjAttributes.WriteDouble(task, "d", 2.5);
            ObjAttributes.WriteBool(task, "b", true);
            Assert.True(ObjAttributes.RsProcessDefinitionIsPrivate(task));
            Assert.Equal(2.5, ObjAttributes.ReadDouble(task, "d"));
            Assert.True(ObjAttributes.ReadBool(task, "b"));
            // A missing key reads back as the default passed in.
            Assert.Equal(7, ObjAttributes.ReadInt(task, "missing", 7));
            ObjAttributes.Remove(task, "d");
            Assert.False(ObjAttributes.Exists(task, "d"));

            RASerializerHelper.SaveObjectToStation("list", typeof(string[]), new[] { "a", "b" });
            Assert.True(RASerializerHelper.Exists("list"));
            Assert.Equal(new[] { "a", "b" }, (string[])RASerializerHelper.LoadObjectFromStation("list", typeof(string[])));
        }
    }
}
