namespace SelraNia.Common.Types
{

    /// <summary>
    /// Types of nodes the documents are build from.
    /// We're using it server side when we're publishing from type to type.
    /// </summary>
    /// <remarks>Do not delete values as they are used on the client side</remarks>
    [System.Serializable]
    [System.Flags]
    public enum DocNodeTypes
    {
        /// <summary>
        /// Bit flags, one per node type, so a mask can hold several types.
        /// </summary>
        FixedNode = 1,
        StringNode = 2,
        DateNode = 4,
        NumericNode = 8,
        PrincipalNode = 16,
        CustomFieldNode = 32,
        SelectNode = 64,
        MultiSelectNode = 128
    }
}
