using DevExpress.Xpf.Utils.Themes;
using System;
namespace DevExpress.Xpf.Reports.UserDesigner.Themes {
    public  class ContextMenuTemplateKeyExtension : ThemeKeyExtensionGeneric {
        readonly Type type;
        public ContextMenuTemplateKeyExtension(Type type) {
            this.type = type;
        }
        public override object ProvideValue(IServiceProvider serviceProvider) {
            // The markup extension returns itself, so this object serves as the resource key in
            // XAML lookups.
            return this;
        }
        public override bool Equals(object obj) {
            var other = obj as ContextMenuTemplateKeyExtension;
            if(ReferenceEquals(other, null)) return false;
            // Equality depends on the element type and the base key settings, and instances of derived key classes can
            // compare equal.
            return type.Equals(other.type) && base.Equals(obj);
        }
        public override int GetHashCode() {
            return base.GetHashCode() ^ type.GetHashCode();
        }
    }
}
