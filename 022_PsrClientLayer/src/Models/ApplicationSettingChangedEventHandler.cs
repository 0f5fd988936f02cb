/*
 * Event handler signature for a changed application setting, using plain EventArgs.
 */
using System;
using JalriZa;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public delegate void ApplicationSettingChangedEventHandler(object sender, EventArgs e);
}
