/*
 * Bindable list entry for a PlaybackQueryType, whose display Name is looked up from the enum's
 * description key.
 */
using System;
using Prism.Mvvm;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using VSBase;
using Helper = VSBase.Helper;

namespace WELTEVIA.Controls.UIItem
{
    public class PlaybackQueryTypeItem : BindableBase
    {
        private PlaybackQueryType _queryType;
        private bool _IsCanSelect = false;
        public string Name
        {
            // Any failure while looking up or localizing the description falls back to the enum
            // member's name. Name raises no change notification, so a view does not refresh it
            // when QueryType changes.
            get
            {
                try
                {
                    string desc = Helper.GetEnumDesc(this.QueryType);
                    return Localization.GetLanguageText(desc);
                }
                catch (Exception ex)
                {
                    return QueryType.ToString();
                }
            }
        }

        public PlaybackQueryType QueryType
        {
            get { return _queryType; }
            set { _queryType = value; }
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
