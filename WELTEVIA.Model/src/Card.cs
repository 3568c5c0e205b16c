/*
 * Card entity tied to a person through the PersonID string, with a card number and a CardTypes
 * value; its ModelType is Card.
 */
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    /// <summary>
    /// 卡
    /// </summary>
    public class Card : BaseModel
    {
        private string _personID;
        private string _cardNo;
        private CardTypes _cardType;

        public override ModelTypes ModelType { get { return ModelTypes.Card; } }

        /// <summary>
        /// None of the three properties raise PropertyChanged, so views bound to a Card do not
        /// refresh when they change after binding.
        /// </summary>
        public string PersonID
        {
            get
            {
                return _personID;
            }

            set
            {
                _personID = value;
            }
        }

        public string CardNo
        {
            get
            {
                return _cardNo;
            }

            set
            {
                _cardNo = value;
            }
        }

        public CardTypes CardType
        {
            get
            {
                return _cardType;
            }

            set
            {
                _cardType = value;
            }
        }
    }
}
