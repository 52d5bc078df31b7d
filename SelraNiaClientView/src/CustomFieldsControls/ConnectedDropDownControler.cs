/*
 * Links two lookup list controls so that the child's choices follow the parent's selection. The
 * constructor takes a parent and a child control and registers itself in the child's LinkList. It
 * also subscribes to the parent's selection change. Each parent change rebuilds the child's data
 * source: a blank entry, followed by the parent-linked lookup values that also belong to the
 * child's field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.View.CustomFieldsControls
{
    public class ConnectedDropDownControler: ICustomFieldLink
    {        
        private ListTypeFieldControl _childControl;
        private ListTypeFieldControl _parentControl;
        private CTemplateDataset _templateDataSet;
        List<KeyValuePair<long, string>> childValues = new List<KeyValuePair<long, string>>();

        #region ICustomFieldLink Members

        public bool RequiresDataBind
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Nothing is wired unless exactly two controls are passed. If the second one is not a
        /// ListTypeFieldControl, no events are registered.
        /// </summary>
        public ConnectedDropDownControler(Control[] controls, CTemplateDataset templateDataSet)
        {
            if (controls.Length == 2)
            {
                this._parentControl = controls[0] as ListTypeFieldControl;
                this._childControl = controls[1] as ListTypeFieldControl;
                if (this._childControl != null)
                {
                    this._childControl.LinkList.Add(this);
                    this.RegisterEvents();
                }
                this._templateDataSet = templateDataSet;
            }
        }

        private void RegisterEvents()
        {
            this._parentControl.SelectedValeChanged += new EventHandler(OnUiComboBoxSelectedValueChanged);

        }

        /// <summary>
        /// needToReselect is false only on the first fill. Later rebuilds reset the child to the
        /// blank entry, while the first fill restores the row's stored IntValue if it appears in
        /// the filtered list. For example, suppose parent key 5 links (11,"A") and (12,"B"), and
        /// the child field owns only (12,"B"). The child list is then [(0,""),(12,"B")].
        /// </summary>
        private void CreateValues()
        {
            bool needToReselect = false;
            if (this.childValues.Count > 0)
            {
                needToReselect = true;
            }
            this.childValues.Clear();
            this.childValues.Add(new KeyValuePair<long, string>(0, string.Empty));
            if (needToReselect)
            {
                _childControl.SelectedValue = this.childValues[0];
            }
            KeyValuePair<long, string> pairValue = _parentControl.SelectedValue;

            KeyValuePair<long, string> oldControlSelectedValueIfExists = new KeyValuePair<long, string>(0, "");
            List<KeyValuePair<long, string>> parentLinkedValues = _templateDataSet.GetLookupValuesListByParentId(pairValue.Key);
            List<KeyValuePair<long, string>> currentValues = _templateDataSet.GetLookupValuesListByFieldId(this._childControl.FieldId);
            foreach (KeyValuePair<long, string> parentLinkedValue in parentLinkedValues)
            {
                // Contains compares both key and text of the pair.
                if (currentValues.Contains(parentLinkedValue))
                {
                    this.childValues.Add(parentLinkedValue);
                    if (parentLinkedValue.Key == this._childControl.CustomFieldRow.IntValue)
                    {
                        oldControlSelectedValueIfExists = parentLinkedValue;
                    }
                }
            }
            _childControl.DataSource = this.childValues;
            if (!needToReselect)
            {
                // A stored key of zero or less is never restored, so the blank entry stays
                // selected.
                if (oldControlSelectedValueIfExists.Key > 0)
                {
                    _childControl.SelectedValue = oldControlSelectedValueIfExists;
                }
            }
        }

        private void OnUiComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            CreateValues();
        }
    }
}
