/*
 * Sets up password history by passing the password history type to the base model, and adds no
 * disposal work.
 */
using System;
using AlleLio.Language;

namespace PsrClientLayer.Models {
  public class PasswordHistoryModel : ContainerHistoryModel {
    public PasswordHistoryModel(Guid dataId) : base(dataId, HistoryType.HistoryTypePassword) { }

    protected override void DisposeModel() { }
  }
}
