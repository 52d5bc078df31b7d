namespace SelraNia.Common.Meeting.DocumentVariables
{
	/// <summary>
	/// Creates serializer instances.
	/// </summary>
	internal static class VariableSerializerFactory
	{
		/// <summary>
		/// Chooses the format new data should be written in. Compatibility mode keeps the
		/// compressed format so older readers can open the document.
		/// </summary>
		public static BaseVariableSerializer CreateSerializer(IVariableReaderWriter vrw)
		{
			if (DocumentVariableManager.Version6_1Compatibility)
				return new CompressionVariableSerializer(vrw);
			else
				return new XmlVariableSerializer(vrw);
		}

		/// <summary>
		/// Probe order sets precedence when several formats coexist: compressed first, then XML,
		/// then simple.
		/// </summary>
		public static BaseVariableSerializer CreateBackwardCompatibleSerializer(IVariableReaderWriter vrw)
		{
			CompressionVariableSerializer cvs = new CompressionVariableSerializer(vrw);
			if (cvs.VariablesExist())
				return cvs;

			XmlVariableSerializer xvs = new XmlVariableSerializer(vrw);
			if (xvs.VariablesExist())
				return xvs;

			SimpleVariableSerializer svs = new SimpleVariableSerializer(vrw);
			if (svs.VariablesExist())
				return svs;

			// With no stored data, returning the format that will be written avoids a needless
			// upgrade in InitSerialization.
			if (DocumentVariableManager.Version6_1Compatibility)
				return cvs; // nothing exists, return no need to try to read

			return xvs; // nothing exists, return nothing to try to read
		}
	}
}
