/*
 * Immutable value describing where a ribbon element is placed: at the default spot, or before or
 * after an element named by an office id. Instances come from Default or the two factory methods.
 * Equality, hashing and the text form all ignore the reference id when the type is Default, so
 * every default position compares equal.
 */
using System;

namespace SelraNia.Office.Common.RibbonCore
{
    public sealed class RibbonPosition : IEquatable<RibbonPosition>
    {
		/// <summary>
		/// Shared instance built by the parameterless constructor, so its type is
		/// default(RibbonPositionType) and its reference id is null.
		/// </summary>
		private static readonly RibbonPosition _default = new RibbonPosition();

        public static RibbonPosition Default
        {
            get { return _default; }
        }

        private readonly RibbonPositionType _positionType;
        public RibbonPositionType PositionType
        {
            get { return _positionType; }
        }

        private readonly string _referenceId;
        public string OfficeId
        {
            get
            {
                // Returns an empty string rather than null, and returns an id only for the two
                // office-id types; for example, AfterOfficeId(null).OfficeId is "".
                return (_positionType == RibbonPositionType.AfterOfficeId || _positionType == RibbonPositionType.BeforeOfficeId) ? (_referenceId ?? string.Empty) : string.Empty;
            }
		}



		internal RibbonPosition() {}

        internal RibbonPosition(RibbonPositionType positionType, string referenceId)
        {
            _positionType = positionType;

            // For the Default type the id is dropped, so two Default positions built with
            // different ids hold the same state.
            if (positionType != RibbonPositionType.Default)
            {
                _referenceId = referenceId;
            }
        }

        

        public static RibbonPosition AfterOfficeId(string officeId)
        {
            return new RibbonPosition(RibbonPositionType.AfterOfficeId, officeId);
        }

        public static RibbonPosition BeforeOfficeId(string officeId)
        {
            return new RibbonPosition(RibbonPositionType.BeforeOfficeId, officeId);
        }

        #region IEquatable<RibbonPosition> Members

        public bool Equals(RibbonPosition other)
        {
            // Positions of different types are never equal.
            if (other == null || _positionType != other._positionType)
            {
                return false;
            }

            if (_positionType != RibbonPositionType.Default)
            {
                // Null and empty ids count as the same, so BeforeOfficeId(null) equals
                // BeforeOfficeId("").
                return ((_referenceId ?? string.Empty) == (other._referenceId ?? string.Empty));
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return this.Equals((obj as RibbonPosition));
        }

        public override int GetHashCode()
        {
            int rs = _positionType.GetHashCode();

            // Default hashes on its type alone, matching Equals; for other types, the ??
            // string.Empty makes null and empty ids hash the same, as Equals requires.
            if (_positionType == RibbonPositionType.Default)
            {
                return rs;
            }

            return _positionType.GetHashCode() ^ (_referenceId ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            if (_positionType == RibbonPositionType.Default)
            {
                return _positionType.ToString();
            }

            // Gives the enum name, a space, and then the id, or nothing after the space when the
            // id is null.
            return _positionType.ToString() + " " + (_referenceId ?? string.Empty);
        }

        #endregion
    }
}
