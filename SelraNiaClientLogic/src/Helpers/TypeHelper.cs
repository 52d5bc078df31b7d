using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Logic.Properties;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Proxy;
using System.Text;

namespace SelraNia.Client.Logic.Helpers {
	public static class TypeHelper {

		/// <summary>
		/// Opens Microsoft Word with an SelraNia ActionDoc.
		/// </summary> 
        public static void CreateActionDoc(long userId, long typeId){
            CreateActionDoc(userId, typeId, 0L);
        }

        public static void CreateActionDoc(long userId, long typeId, long parentDocId) {
            CreateActionDoc(userId, typeId, parentDocId, null, null);
        }


        /// <summary>
        /// Builds the word processor command line and starts it. Any failure, including the
        /// argument checks below, is rethrown wrapped in a general Exception, so callers never see
        /// ArgumentOutOfRangeException or ArgumentNullException directly.
        /// </summary>
        public static void CreateActionDoc(long userId, long typeId, long parentDocId, string docDataFile, string operationGuid) {
            try {
                // Zero passes this check; only negative IDs are rejected, despite the message.
                if(typeId < 0) {
                    throw new ArgumentOutOfRangeException("typeId", "Type ID must be positive.");
                }

                //first lets get the full path of the .dot template
                string dotTemplatePath = AttachmentHelper.GetActionTypeDotTemplatePath(userId, typeId);

                //now load up the parameter's
                StringBuilder param = new StringBuilder();

                // Each switch carries its own leading space so appends can be chained without
                // separators, e.g. " /StartSelraNia /ActionTypeID=5 /UserID=12".
                param.Append(" /StartSelraNia");
                param.Append(" /ActionTypeID=");
                param.Append(typeId);
                param.Append(" /UserID=");
                param.Append(userId);

                // Zero or negative means no parent, so the /ParentID switch is left out entirely.
                if(parentDocId > 0) {
                    param.Append(" /ParentID=");
                    param.Append(parentDocId);
                }

                Log.ClientLog.Debug("dotTemplatePath: " + dotTemplatePath);
                // The path is shortened before the blank check below, which is safe because an
                // empty or null path comes back unchanged.
                dotTemplatePath = fixFolderNamesTo8CharNames(dotTemplatePath);
                Log.ClientLog.Debug("dotTemplatePath after 8char fix: " + dotTemplatePath);

                // Ok this can be blank now, in the case the user has set TemplateType to None.
                // That means there's no need to pass the template.
                if(!string.IsNullOrEmpty(dotTemplatePath)) {
                    //path might have a space in it, so we need to wrap quotes around the path
                    param.Append(string.Format(" /t\"{0}\"", dotTemplatePath));
                }
                Log.ClientLog.Debug("param after appending dotTemplatePath: " + param.ToString());
                Log.ClientLog.Debug("docDataFile: " + docDataFile);

                if(!string.IsNullOrEmpty(docDataFile)) {
                    Log.ClientLog.Debug("operationGuid: " + operationGuid);
                    // A data file without an operation GUID is rejected; the GUID is only required
                    // and only passed when a data file is given.
                    if(string.IsNullOrEmpty(operationGuid)) {
                        throw new ArgumentNullException("operationGuid", "The parameter 'operationGuid' must not be empty when the 'docDataFile' parameter is not empty.");
                    }
                    // The data file path is shortened the same way as the template and also
                    // quoted, so both kinds of path reach the word processor in the same form.
                    docDataFile = fixFolderNamesTo8CharNames(docDataFile);
                    Log.ClientLog.Debug("docDataFile after 8char fix: " + docDataFile);
                    param.Append(" /DocDataFile=");
                    param.Append(string.Format("\"{0}\"", docDataFile)); 
                    Log.ClientLog.Debug("param after appending docDataFile: " + param.ToString());

                    param.Append(" /OperationGuid=");
                    param.Append(string.Format("\"{0}\"", operationGuid));
                    Log.ClientLog.Debug("param after appending operationGuid: " + param.ToString());
                }

                Log.ClientLog.Debug("param before calling System.Diagnostics.Process.Start: " + param.ToString());
                System.Diagnostics.Process.Start(
                    Settings.Default.WinWordProcessName,
                    param.ToString());
            }
            catch(Exception e) {
                throw new Exception("Failed while trying to create a new ActionDoc.", e);
            }
        }

		public static Dictionary<long, string> GetNameIDMapperFromFieldDefaults(long userID, long templateID) {
            Log.ClientLog.Debug(String.Format("Entered GetNameFromFieldDefaults user ID: {0}, template ID: {1}", userID, templateID));
			CTemplateDataset template = (templateID > 0 
										? ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID) 
										: null); 

			return SelraNia.Client.Common.Utils.TypeHelper.GetNameIDMapperFromFieldDefaults(template);
		}
		
		#region private helper methods

		/// <summary>
		/// Since Microsoft Word 2003 and below does not support spaces in file paths for its /T param,
		/// we have to check for spaces and if the path that we're supplying to Microsoft Word contains
		/// a space we have to change it to it's 8dot3 name before sending to msword.
		/// </summary>
		private static string fixFolderNamesTo8CharNames(string path) {
			// Null or empty input is returned as is.
			string convertedFolderPath = path;
			
			if (!string.IsNullOrEmpty(path)) {
				// Only backslash separates segments, so forward-slash paths are treated as one
				// segment.
				string[] folderPartsStr = path.Split(new[] { "\\" }, StringSplitOptions.None);

				for (int i = 0; i < folderPartsStr.Length; i++) {
					string convertedFolderName = folderPartsStr[i];
					// Segments without spaces are kept whole, however long they are.
					if (convertedFolderName.Contains(" ")) {
						//at this point this is not a 100% implementation of 8dot3, since once we get to a space we're assuming this is
						//the first file with this prefix ~1.
						convertedFolderName = convertedFolderName.Replace(" ", ""); //remove the spaces first.
						int maxSubStringLength = 6;
						// Keeps at most six characters after removing spaces and always appends
						// ~1, e.g. "Program Files" becomes "Progra~1" and "A B" becomes "AB~1".
						// Any extension stays inside the first six characters or is cut off.
						convertedFolderName = convertedFolderName.Substring(0, Math.Min(maxSubStringLength, convertedFolderName.Length)) + "~1";
					}
					folderPartsStr[i] = convertedFolderName;
				}
				convertedFolderPath = String.Join(@"\", folderPartsStr);
			}

			return convertedFolderPath;
		}
        #endregion
	}
}
