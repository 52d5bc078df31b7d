/*
 * Serializable value type holding a gauge's stored definition: identity, size, look, colour-band
 * percentages, scale range and pointer value. Each property reads and writes its private field
 * with no checks, so ranges and ordering, such as MinScale below MaxScale, are left to callers. A
 * default instance has zero numbers, null strings and ShowScale false.
 */
using System;

namespace SelraNia.Common.Types
{
    /// <summary>
    /// This struct contains all the details that define 
    /// the bullet gauge in order to save it into the DB.
    /// </summary>

    [Serializable]
    public struct GaugeDetails
      {
        private int m_GaugeID;	
        private string m_Name;	
        private int m_Height;
        private int m_Width;
        /// <summary>
        /// Type, shape and colour set are free strings; nothing here restricts their values.
        /// </summary>
        private string m_GaugeType;
        private string m_GaugeShape;
        private string m_GaugeColorSet;
        /// <summary>
        /// The three band percentages are stored independently; nothing ties one to another.
        /// </summary>
        private double m_RedPrecentage;
        private double m_YellowPrecentage;
        private double m_GreenPrecentage;
        private double m_MaxScale;
        private double m_MinScale;
        private bool m_ShowScale;
        /// <summary>
        /// The pointer value is stored as given, even outside MinScale to MaxScale.
        /// </summary>
        private double m_PointerValue;

        /// <summary>
        /// Because GaugeDetails is a struct, changing a property of an element held in a List means
        /// reading the element, changing it and writing it back.
        /// </summary>
        public int GaugeID
        {
            get { return m_GaugeID; }
            set { m_GaugeID = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public double RedPrecentage
        {
            get { return m_RedPrecentage; }
            set { m_RedPrecentage = value; }
        }
        public double YellowPrecentage
        {
            get { return m_YellowPrecentage; }
            set { m_YellowPrecentage = value; }
        }
        public double GreenPrecentage
        {
            get { return m_GreenPrecentage; }
            set { m_GreenPrecentage = value; }
        }
        public double MaxScale
        {
            get { return m_MaxScale; }
            set { m_MaxScale = value; }
        }
        public double MinScale
        {
            get { return m_MinScale; }
            set { m_MinScale = value; }
        }
        public bool ShowScale
        {
            get { return m_ShowScale; }
            set { m_ShowScale = value; }
        }
        public double PointerValue
        {
            get { return m_PointerValue; }
            set { m_PointerValue = value; }
        }
        public int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
        public int Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }
        public string GaugeType
        {
            get { return m_GaugeType; }
            set { m_GaugeType = value; }
        }
        public string GaugeShape
        {
            get { return m_GaugeShape; }
            set { m_GaugeShape = value; }
        }
        public string GaugeColorSet
        {
            get { return m_GaugeColorSet; }
            set { m_GaugeColorSet = value; }
        }
    }
}
