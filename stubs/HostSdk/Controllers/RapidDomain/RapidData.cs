// Stand-in for the host program's SDK: the value of a RAPID data declaration; written values are kept.
using DRAVEVIO.Robotics.Controllers.ProgramModel;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class RapidData
    {
        private readonly ModuleSource.Declaration declaration;

        internal RapidData(ModuleSource.Declaration declaration)
        {
            this.declaration = declaration;
        }

        /// The value in RAPID syntax.
        public string StringValue
        {
            get { return declaration.Value; }
            set { declaration.Value = value; }
        }

        /// The value as a record (Pos, Orient, Pose, LoadData, ToolData, WobjData) for those types, else its RAPID text.
        public object Value
        {
            get
            {
                object node = RapidValue.Parse(declaration.Value);
                switch (declaration.TypeName.ToLowerInvariant())
                {
                    case "pos":
                        return Pos.From(node);
                    case "orient":
                        return Orient.From(node);
                    case "pose":
                        return Pose.From(node);
                    case "loaddata":
                        return LoadData.From(node);
                    case "tooldata":
                        return ToolData.From(node);
                    case "wobjdata":
                        return WobjData.From(node);
                    default:
                        return declaration.Value;
                }
            }
            set { declaration.Value = value.ToString(); }
        }
    }
}
