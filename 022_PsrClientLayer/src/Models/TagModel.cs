/*
 * Holds an editable copy of a tag's name, description and color, writes it back on Save and
 * reverts it on Undo. A shallow snapshot of the model is taken at construction and after each
 * successful Save. Undo restores from that snapshot, and Save compares against it to decide
 * whether a renamed tag needs the uniqueness check. Save either creates the tag through the tag
 * handler or writes the edits into the existing tag object and sends it to the handler.
 */
using System;
using System.Linq;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;

namespace PsrClientLayer.Models
{
    public class TagModel : PsrModelBase
    {
        private TagModel _originalTagModel;

        public TagModel(JalrotorTag tag)
        {
            // A null tag is replaced by a new JalrotorTag, which Save treats as new when its Id is
            // Guid.Empty.
            this.Tag = tag ?? new JalrotorTag();
            this.Name = this.Tag.Name;
            this.Description = this.Tag.Description;
            this.Color = this.Tag.Color;
            // MemberwiseClone copies field values, so the snapshot shares the same Tag object;
            // only Name, Description and Color are held separately.
            this._originalTagModel = (TagModel)this.MemberwiseClone();
        }

        private JalrotorTag _tag;
        public JalrotorTag Tag
        {
            get { return _tag; }
            private set { _tag = value; OnPropertyChanged("Tag"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _tagdescription;
        public string Description
        {
            get { return _tagdescription; }
            set { _tagdescription = value; OnPropertyChanged("Description"); }
        }

        private int _color;
        public int Color
        {
            get { return _color; }
            set { _color = value; OnPropertyChanged("Color"); }
        }

        public bool IsReadonly { get; set; }

        public void Save()
        {
            if (this.Tag == null)
                return;
            if (string.IsNullOrWhiteSpace(this.Name))
                throw new JalrotorException("Name must not be empty.", JalrotorExceptionCode.CoreExceptions);

            if (this.Tag.Id == Guid.Empty)
            {
                // Uniqueness is checked against the session's shared tag list with case-sensitive
                // ==; on a duplicate, nothing is created.
                if (SingletonTagsList.GetInstance(this.SessionId).TagsList.Values.Any(t => t.Tag.Name == this.Name))
                    throw new JalrotorExceptionPlausibility("The tag name is already taken for another tag and must be unique.", JalrotorExceptionCode.PlausibilityExceptions);
                //create new tag
                this.Tag = this.Session.TagHandler.AddOrUpdateTag(this.Name, this.Description, this.Color);
            }
            else
            {
                //TRUE in case of keeping tag name without changes: Don't need a exception in that case because the Name has not been changed and concerns to reference object
                if (_originalTagModel.Name != this.Name && SingletonTagsList.GetInstance(this.SessionId).TagsList.Values.Any(t => t.Tag.Name == this.Name))
                    throw new JalrotorExceptionPlausibility("The tag name is already taken for another tag and must be unique.", JalrotorExceptionCode.PlausibilityExceptions);
                //update existing tag
                this.Tag.Name = this.Name;
                this.Tag.Description = this.Description;
                this.Tag.Color = this.Color;
                // The edits are written into the tag object before UpdateTag is called, so that
                // object is already changed even if UpdateTag throws.
                this.Session.TagHandler.UpdateTag(this.Tag);
            }

            // The saved values become the new Undo baseline. If Save throws earlier, the old
            // snapshot stays, so Undo returns to the last successful save or to the initial
            // values.
            _originalTagModel = (TagModel)this.MemberwiseClone();
        }

        public void Undo()
        {
            if (_originalTagModel?.Tag == null)
                return;
            // Only the three edit fields revert; the Tag object is not touched, so values already
            // written into it stay.
            this.Name = this._originalTagModel.Name;
            this.Description = this._originalTagModel.Description;
            this.Color = this._originalTagModel.Color;
        }
    }
}
