/*
 * Copies data rights, right templates and template targets into new objects by assigning their
 * properties. For a target, the Templates list is rebuilt and each entry is copied through the
 * template Copy.
 */
using QuaveVia.PsrService;
using System.Collections.Generic;

namespace PsrClientLayer.Extensions
{
  public static class DataRightExtensions
  {
    public static JalrotorDataRight Copy(this JalrotorDataRight rightToCopy)
    {
      return new JalrotorDataRight()
      {
        Data = rightToCopy.Data,
        DataId = rightToCopy.DataId,
        Legitimate = rightToCopy.Legitimate,
        LegitimateId = rightToCopy.LegitimateId,
        Seal = rightToCopy.Seal,
        SealId = rightToCopy.SealId,
        OwnerRight = rightToCopy.OwnerRight,
        Rights = rightToCopy.Rights,
        RightKey = rightToCopy.RightKey,
        ValidFrom = rightToCopy.ValidFrom,
        ValidTo = rightToCopy.ValidTo
      };
    }

    public static JalrotorDataRightTemplate Copy(this JalrotorDataRightTemplate templateToCopy)
    {
      return new JalrotorDataRightTemplate()
      {
        Data = templateToCopy.Data,
        DataId = templateToCopy.DataId,
        Legitimate = templateToCopy.Legitimate,
        LegitimateId = templateToCopy.LegitimateId,
        Rights = templateToCopy.Rights,
        Target = templateToCopy.Target,
        TargetId = templateToCopy.TargetId
      };
    }

    /// <summary>
    /// Templates must not be null, since every entry is enumerated. Target and Parent are assigned
    /// as they are. The list is new, so adding to the copy's list leaves the source's list
    /// unchanged.
    /// </summary>
    public static DataRightTemplateTarget Copy(this DataRightTemplateTarget targetToCopy)
    {
      DataRightTemplateTarget templateTarget = new DataRightTemplateTarget()
      {
        Target = targetToCopy.Target,
        Parent = targetToCopy.Parent,
        DataType = targetToCopy.DataType,
        Templates = new List<JalrotorDataRightTemplate>()
      };
      foreach (JalrotorDataRightTemplate template in targetToCopy.Templates)
        templateTarget.Templates.Add(template.Copy());
      return templateTarget;
    }
  }
}
