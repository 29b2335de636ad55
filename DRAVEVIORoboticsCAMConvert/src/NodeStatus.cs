using System.Windows.Forms;
using System.Security.Cryptography;

namespace DRAVEVIO.Robotics.CAMConvert
{
   /// <summary>
   /// NodeStatus::描述节点状态
   /// Wrong::节点设置错误
   /// Right::节点正确
   /// UserEdited::节点被用户编辑
   /// Inherit::节点状态取决于父节点
   /// OutOfTime:时间过期的工件
   /// </summary>
   public enum NodeStatus
   {
      /// <summary>
      /// None is zero, so an unset field or default(NodeStatus) reads as None rather than any
      /// listed state.
      /// </summary>
      None,
      ToBeCalculated = None,   // a robot path not calculated yet (empty): the same state as None
      Wrong,
      OutOfTime,
      Right,
      UserEdited,
      Inherit
   }
}
