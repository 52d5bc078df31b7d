/*
 * Holds one report cell: a name, raw values, a grid of string values, a data type and kind, a
 * width and an optional link. The display string is built once in the constructor by joining the
 * grid, with columns separated by "-" and rows by CRLF. A failure during that step stores the
 * exception text instead of throwing. When Reserved is set, the first three raw values are read as
 * document ID, timestamp and document type by typed getters that otherwise throw
 * InvalidOperationException.
 */
using SelraNia.Common.Types;
using System;
using System.Text;

namespace SelraNia.Common.ReportService
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class ReportCell
    {
        /// <summary>
        /// 
        /// </summary>
        public const string ColsSeparator = "-";

        /// <summary>
        /// 
        /// </summary>
        public const string RowsSeparator = "\r\n";

        private string name;
        /// <summary>
        /// For reserved cells, positions 0, 1 and 2 are unboxed as long, int and DocTypeEnum; a
        /// differently boxed value throws InvalidCastException.
        /// </summary>
        private object[] rawValues;
        /// <summary>
        /// Jagged grid of rows by columns; the display value takes its column count from row 0 for
        /// every row.
        /// </summary>
        private string[][] values;
        private CellDataType dataType;
        private CellDataKind dataKind;
        private string displayValue;
        private string link;
        /// <summary>
        /// Derived from link only at construction; setting Link later does not update it.
        /// </summary>
        private bool hasLink;
        private int width;

        /// <summary>
        /// 
        /// </summary>
        public ReportCell()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name">
        /// </param>
        /// <param name="rawValues">
        /// </param>
        /// <param name="values">
        /// </param>
        /// <param name="dataType">
        /// </param>
        /// <param name="dataKind">
        /// </param>
        /// <param name="width">
        /// </param>
        public ReportCell(string name, object[] rawValues, string[][] values, CellDataType dataType, CellDataKind dataKind, int width)
            : this(name, rawValues, values, dataType, dataKind, width, null)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name">
        /// </param>
        /// <param name="rawValues">
        /// </param>
        /// <param name="values">
        /// </param>
        /// <param name="dataType">
        /// </param>
        /// <param name="dataKind">
        /// </param>
        /// <param name="width">
        /// </param>
        /// <param name="link">
        /// </param>
        public ReportCell(string name, object[] rawValues, string[][] values, CellDataType dataType, CellDataKind dataKind, int width, string link)
        {
            this.name = name;
            this.rawValues = rawValues;
            this.values = values;
            this.dataType = dataType;
            this.dataKind = dataKind;
            this.link = link;
            this.width = width;

            try
            {
                // Computed only here, so later changes through Values do not change DisplayValue;
                // any error text replaces the value so the constructor does not fail on a bad
                // grid.
                displayValue = CreateDisplayValue();
            }
            catch (Exception e)
            {
                displayValue = e.ToString();
            }

            hasLink = !string.IsNullOrEmpty(link);
        }

        /// <summary>
        /// 
        /// </summary>
        public string Name
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return name; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { name = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public object[] RawValues
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return rawValues; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { rawValues = value; }
        }

        /// <summary> 
        /// </summary>
        public string[][] Values
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return values; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { values = value; }
        }

        /// <summary> 
        /// </summary>
        public CellDataType DataType
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return dataType; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { dataType = value; }
        }

        /// <summary> 
        /// </summary>
        public CellDataKind DataKind
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return dataKind; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { dataKind = value; }
        }


        /// <summary> 
        /// </summary>
        public string DisplayValue
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return displayValue; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { displayValue = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Link
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return link; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { link = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool HasLink
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return hasLink; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { hasLink = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public int Width
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return width; }

            [System.Diagnostics.DebuggerNonUserCode]
            set { width = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool Reserved
        {
            // Defaults to false, which makes GetDocID, GetTimestamp and GetDocType throw until it
            // is set.
            get;
            set;
        }     
        /// <summary>
        /// Returns null for a null grid and "" for a grid with no rows. GetUpperBound(0) gives the
        /// last index, so {{"a","b"},{"c","d"}} becomes "a-b" + CRLF + "c-d". A row shorter than
        /// row 0 or a null row 0 throws, and the error is wrapped with the field name; extra
        /// columns in longer rows are ignored.
        /// </summary>
        private string CreateDisplayValue()
        {
            try
            {
                if (values == null)
                {
                    return null;
                }

                int rowsLength = values.GetUpperBound(0);

                if (rowsLength < 0)
                {
                    return string.Empty;
                }

                int colsLength = values[0].GetUpperBound(0);

                StringBuilder sb = new StringBuilder();

                for (int i = 0; i <= rowsLength; i++)
                {
                    for (int j = 0; j <= colsLength; j++)
                    {
                        sb.Append(values[i][j]);

                        if (j < colsLength)
                        {
                            sb.Append(ColsSeparator);
                        }
                    }

                    if (i < rowsLength)
                    {
                        sb.Append(RowsSeparator);
                    }
                }

                return sb.ToString();
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format("Error while trying to create a display value for field '{0}'.", name), e);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// </exception>
        /// <returns>
        /// </returns>
        public long GetDocID()
        {
            // Valid only on reserved cells; reads raw value 0 as a long.
            if (!Reserved)
            {
                throw new InvalidOperationException();
            }

            return (long)rawValues[0];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// </exception>
        /// <returns>
        /// </returns>
        public int GetTimestamp()
        {
            if (!Reserved)
            {
                throw new InvalidOperationException();
            }

            return (int)rawValues[1];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// </exception>
        /// <returns>
        /// </returns>
        public DocTypeEnum GetDocType()
        {
            if (!Reserved)
            {
                throw new InvalidOperationException();
            }

            return (DocTypeEnum)rawValues[2];
        }
    }
}
