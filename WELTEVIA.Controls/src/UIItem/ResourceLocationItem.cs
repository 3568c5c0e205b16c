/*
 * Bindable list entry for a ResourceLocation, with a localized Name and a selectable flag that
 * notifies bindings.
 */
using System;
using Prism.Mvvm;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using VSBase;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls.UIItem
{
    public class ResourceLocationItem : BindableBase
    {
        private bool _IsCanSelect = false;
        public string Name
        {
            get
            {
                // Localizes the enum's description key and falls back to the member name on any
                // exception. Name itself raises no change notification.
                try
                {
                    string desc = Helper.GetEnumDesc(this.Target);
                    return Localization.GetLanguageText(desc);
                }
                catch (Exception ex)
                {
                    return Target.ToString();
                }
            }
        }

        public ResourceLocation Target
        {
            get; set;
        }

        public bool IsCanSelect
        {
            get { return _IsCanSelect; }
            set
            {
                _IsCanSelect = value;
                OnPropertyChanged("IsCanSelect");
            }
        }


    }
}
