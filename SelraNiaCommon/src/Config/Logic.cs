/*
 * Hands out logic services, each created on first access and cached on this instance. Most are
 * built by CreateLogic, which picks an assembly and type name from the class name and the
 * web-registration and server flags in GlobalSettings, then instantiates the type by reflection.
 * SettingsLogic instead comes from GlobalSettings.APIManager. Every getter uses the same
 * double-checked pattern around one static lock, so the flags are read only at the first access of
 * each service, and later changes to them do not affect a service already created.
 */
using System;
using System.Diagnostics;
using System.Reflection;

using SelraNia.Common.API;
using SelraNia.Common.Types;

namespace SelraNia.Common.Config
{
    public class Logic
    {
        /// <summary>
        /// Dynamically creates a logic object from the web registration, server,
        /// web or client logic assembly, depending on the running context.
        /// </summary>
        /// <param name="className">Name of the logic class to create</param>
        /// <returns></returns>
        private T CreateLogic<T>(string className)
        {
            // Every path below assigns this before use, so the empty start value never reaches a
            // type name.
            string logicNamespace = string.Empty;

            // Web registration affects only DocFactoryActions. The type then becomes
            // "SelraNia.WebRegistration.Logic.SelraNiaServer.Logic.DocFactoryActions" in the
            // assembly "SelraNia.WebRegistration.Logic".
            if (GlobalSettings.IsWebRegistration && className.Equals("DocFactoryActions"))
            {
                logicNamespace = "SelraNia.WebRegistration.Logic";
                string logicName = logicNamespace + ".SelraNiaServer.Logic";
                string execAssemblyVersion = Assembly.GetExecutingAssembly().ToString();
                // Reuses the executing assembly's version, culture and key-token suffix, so the
                // web-registration assembly must carry the same ones to load.
                execAssemblyVersion = logicNamespace + execAssemblyVersion.Substring(execAssemblyVersion.IndexOf(','));
                // Activator.CreateInstance with assembly and type names returns an ObjectHandle;
                // Unwrap gives the object, and the cast to T throws InvalidCastException if it
                // does not implement the requested interface.
                var handle = Activator.CreateInstance(execAssemblyVersion, logicName + "." + className);
                return (T)handle.Unwrap();
            }

            // Server UserLogic resolves to type "SelraNia.Server.Logic.UserLogic" in the assembly
            // "SelraNia.Server". Client CacheLogic resolves to
            // "SelraNia.Client.Process.Logic.CacheLogic", and other client logic to
            // "SelraNia.Client.Logic.Logic.<name>".
            if (GlobalSettings.IsServer)
                logicNamespace = className.Equals("DocFactoryActions") ? "SelraNia.Web.Logics" : "SelraNia.Server";
            else
                logicNamespace = className.Equals("CacheLogic") ? "SelraNia.Client.Process" : "SelraNia.Client.Logic";

            // This is the namespace prefix of the type, logicNamespace plus ".Logic"; the assembly
            // itself is named logicNamespace alone.
            string fullAssemblyName = logicNamespace + ".Logic";
            string execAssemblyVersion2 = Assembly.GetExecutingAssembly().ToString();

            // The same suffix step as above: text from the first comma of the executing assembly's
            // display name carries its version, culture and key token.
            execAssemblyVersion2 = logicNamespace + execAssemblyVersion2.Substring(execAssemblyVersion2.IndexOf(','));
            // For DocFactoryActions on a server outside web registration, this creates
            // "SelraNia.Web.Logics.Logic.DocFactoryActions" from assembly "SelraNia.Web.Logics".
            var handle2 = Activator.CreateInstance(execAssemblyVersion2, fullAssemblyName + "." + className);
            // A missing assembly or type surfaces as the exception thrown by
            // Activator.CreateInstance; nothing here catches it.
            return (T)handle2.Unwrap();
        }

        /// <summary>
        /// Cache for DocLogic, filled once under locker.
        /// </summary>
        private IDocLogic docLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IStandAloneLogic StandAloneLogic
        {
            [DebuggerNonUserCode]
            get
            {
                // The first check without the lock keeps the common, already-created case cheap;
                // the second check inside the lock ensures only one thread creates the instance.
                if (standAlonelogic == null)
                {
                    lock (locker)
                    {
                        if (standAlonelogic == null)
                        {
                            // The class name "StandAloneLogic" takes the generic path, so it comes
                            // from the server or client logic assembly.
                            standAlonelogic = CreateLogic<IStandAloneLogic>("StandAloneLogic");
                        }
                    }
                }

                return standAlonelogic;
            }
        }

        /// <summary>
        /// Cache for the one service whose source depends on both IsWebRegistration and IsServer.
        /// </summary>
        private IDocFactoryActions docFactoryActions;

        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IDocFactoryActions DocFactoryActions
        {
            [DebuggerNonUserCode]
            get
            {
                if (docFactoryActions == null)
                {
                    lock (locker)
                    {
                        if (docFactoryActions == null)
                        {
                            // Under web registration this comes from
                            // SelraNia.WebRegistration.Logic; otherwise it comes from
                            // SelraNia.Web.Logics on a server and from SelraNia.Client.Logic on a
                            // client.
                            docFactoryActions = CreateLogic<IDocFactoryActions>("DocFactoryActions");
                        }
                    }
                }

                return docFactoryActions;
            }
        }
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IDocLogic DocLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (docLogic == null)
                {
                    lock (locker)
                    {
                        if (docLogic == null)
                        {
                            // Resolved by the server/client rule in CreateLogic; the
                            // web-registration branch does not apply to this class name.
                            docLogic = CreateLogic<IDocLogic>("DocLogic");
                        }
                    }
                }

                return docLogic;
            }
        }

        /// <summary>
        /// Cache for TaskLogic; like every cache here, it stays null until first read and is never
        /// reset.
        /// </summary>
        private ITaskLogic taskLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public ITaskLogic TaskLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (taskLogic == null)
                {
                    lock (locker)
                    {
                        if (taskLogic == null)
                        {
                            // On a server this is "SelraNia.Server.Logic.TaskLogic" in assembly
                            // "SelraNia.Server"; on a client it is
                            // "SelraNia.Client.Logic.Logic.TaskLogic".
                            taskLogic = CreateLogic<ITaskLogic>("TaskLogic");
                        }
                    }
                }

                return taskLogic;
            }
        }

        /// <summary>
        /// Cache for MeetingLogic, also returned by GetMeetingLogic for DocSubTypeEnum.Meeting.
        /// </summary>
        private IMeetingLogic meetingLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IMeetingLogic MeetingLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (meetingLogic == null)
                {
                    lock (locker)
                    {
                        if (meetingLogic == null)
                        {
                            meetingLogic = CreateLogic<IMeetingLogic>("MeetingLogic");
                        }
                    }
                }

                return meetingLogic;
            }
        }

        /// <summary>
        /// MeetingLogic and QuickMeetingLogic share IMeetingLogic but are separate classes with
        /// separate caches; GetMeetingLogic chooses between them.
        /// </summary>
        private IMeetingLogic quickMeetingLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IMeetingLogic QuickMeetingLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (quickMeetingLogic == null)
                {
                    lock (locker)
                    {
                        if (quickMeetingLogic == null)
                        {
                            // The class name, not the interface, decides the type created, so this
                            // yields a QuickMeetingLogic class implementing IMeetingLogic.
                            quickMeetingLogic = CreateLogic<IMeetingLogic>("QuickMeetingLogic");
                        }
                    }
                }

                return quickMeetingLogic;
            }
        }

        private IDecisionLogic decisionLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IDecisionLogic DecisionLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (decisionLogic == null)
                {
                    lock (locker)
                    {
                        if (decisionLogic == null)
                        {
                            // If the type cannot be loaded, the exception propagates and the field
                            // stays null, so the next read tries again.
                            decisionLogic = CreateLogic<IDecisionLogic>("DecisionLogic");
                        }
                    }
                }

                return decisionLogic;
            }
        }

        private IUserLogic userLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IUserLogic UserLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (userLogic == null)
                {
                    lock (locker)
                    {
                        if (userLogic == null)
                        {
                            userLogic = CreateLogic<IUserLogic>("UserLogic");
                        }
                    }
                }

                return userLogic;
            }
        }

        /// <summary>
        /// GroupLogic, TemplateLogic, AdminLogic, PrincipalLogic, FolderLogic, FieldLogic,
        /// LookupValueLogic, SearchLogic and PollingLogic below all take the generic path. On a
        /// server that is "SelraNia.Server.Logic.&lt;name&gt;" from "SelraNia.Server", and on a
        /// client "SelraNia.Client.Logic.Logic.&lt;name&gt;" from "SelraNia.Client.Logic".
        /// </summary>
        private IGroupLogic groupLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IGroupLogic GroupLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (groupLogic == null)
                {
                    lock (locker)
                    {
                        if (groupLogic == null)
                        {
                            groupLogic = CreateLogic<IGroupLogic>("GroupLogic");
                        }
                    }
                }

                return groupLogic;
            }
        }

        private ITemplateLogic templateLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public ITemplateLogic TemplateLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (templateLogic == null)
                {
                    lock (locker)
                    {
                        if (templateLogic == null)
                        {
                            templateLogic = CreateLogic<ITemplateLogic>("TemplateLogic");
                        }
                    }
                }

                return templateLogic;
            }
        }

        /// <summary>
        /// Cache for AdminLogic; on a client this requires an AdminLogic class in the
        /// SelraNia.Client.Logic assembly, since no client exception applies to it.
        /// </summary>
        private IAdminLogic adminLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IAdminLogic AdminLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (adminLogic == null)
                {
                    lock (locker)
                    {
                        if (adminLogic == null)
                        {
                            adminLogic = CreateLogic<IAdminLogic>("AdminLogic");
                        }
                    }
                }

                return adminLogic;
            }
        }

        /// <summary>
        /// Cache for GeneralLogic, read through GlobalSettings.Logic when
        /// GlobalSettings.ServerSettings is empty or not yet loaded.
        /// </summary>
        private IGeneralLogic generalLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IGeneralLogic GeneralLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (generalLogic == null)
                {
                    lock (locker)
                    {
                        if (generalLogic == null)
                        {
                            // GlobalSettings.ServerSettings reads its settings from this service,
                            // so a failure here also surfaces through GlobalSettings.URL.
                            generalLogic = CreateLogic<IGeneralLogic>("GeneralLogic");
                        }
                    }
                }


                return generalLogic;
            }
        }

        private IPrincipalLogic principalLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IPrincipalLogic PrincipalLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (principalLogic == null)
                {
                    lock (locker)
                    {
                        if (principalLogic == null)
                        {
                            principalLogic = CreateLogic<IPrincipalLogic>("PrincipalLogic");
                        }
                    }
                }

                return principalLogic;
            }
        }

        private IFolderLogic folderLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IFolderLogic FolderLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (folderLogic == null)
                {
                    lock (locker)
                    {
                        if (folderLogic == null)
                        {
                            folderLogic = CreateLogic<IFolderLogic>("FolderLogic");
                        }
                    }
                }


                return folderLogic;
            }
        }

        private IFieldLogic fieldlogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IFieldLogic FieldLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (fieldlogic == null)
                {
                    lock (locker)
                    {
                        if (fieldlogic == null)
                        {
                            fieldlogic = CreateLogic<IFieldLogic>("FieldLogic");
                        }
                    }
                }


                return fieldlogic;
            }
        }

        private ILookupValueLogic lookupValueLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public ILookupValueLogic LookupValueLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (lookupValueLogic == null)
                {
                    lock (locker)
                    {
                        if (lookupValueLogic == null)
                        {
                            lookupValueLogic = CreateLogic<ILookupValueLogic>("LookupValueLogic");
                        }
                    }
                }

                return lookupValueLogic;
            }
        }
        /// <summary>
        /// Cache for SearchLogic; it belongs to the Logic instance that fills it, so separate Logic
        /// objects create separate search services.
        /// </summary>
        private ISearchLogic searchLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public ISearchLogic SearchLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (searchLogic == null)
                {
                    lock (locker)
                    {
                        if (searchLogic == null)
                        {
                            searchLogic = CreateLogic<ISearchLogic>("SearchLogic");
                        }
                    }
                }


                return searchLogic;
            }
        }

        private IPollingLogic pollingLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IPollingLogic PollingLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (pollingLogic == null)
                {
                    lock (locker)
                    {
                        if (pollingLogic == null)
                        {
                            pollingLogic = CreateLogic<IPollingLogic>("PollingLogic");
                        }
                    }
                }


                return pollingLogic;
            }
        }

        /// <summary>
        /// Cache for CacheLogic, the only service besides DocFactoryActions whose assembly
        /// CreateLogic picks by class name.
        /// </summary>
        private ICacheLogic cacheLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public ICacheLogic CacheLogic
        {
            [DebuggerNonUserCode]
            get
            {
                if (cacheLogic == null)
                {
                    lock (locker)
                    {
                        if (cacheLogic == null)
                        {
                            // On a server, CacheLogic follows the general rule and comes from
                            // "SelraNia.Server" as "SelraNia.Server.Logic.CacheLogic".
                            cacheLogic = CreateLogic<ICacheLogic>("CacheLogic");
                        }
                    }
                }


                return cacheLogic;
            }
        }

        private IWebLogic webLogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public IWebLogic WebLogic
        {
             [DebuggerNonUserCode]
            get
            {
                if (webLogic == null)
                {
                    lock (locker)
                    {
                        if (webLogic == null)
                        {
                            // As with every generic-path service, WebLogic on a server comes from
                            // SelraNia.Server, not SelraNia.Web.Logics, which only supplies
                            // DocFactoryActions.
                            webLogic = CreateLogic<IWebLogic>("WebLogic");
                        }
                    }
                }

                return webLogic;
            }
        }
        /// <summary>
        /// Maps a document sub type to its meeting service: Meeting gives MeetingLogic,
        /// QuickMeeting gives QuickMeetingLogic, and any other value throws NotImplementedException
        /// naming the value.
        /// </summary>
        public IMeetingLogic GetMeetingLogic(DocSubTypeEnum docSubType)
        {
            if (docSubType == DocSubTypeEnum.Meeting)
            {
                return MeetingLogic;
            }
            else if (docSubType == DocSubTypeEnum.QuickMeeting)
            {
                return QuickMeetingLogic;
            }
            else
            {
                throw new System.NotImplementedException(string.Format("Doc sub type '{0}' is not implemented", docSubType));
            }
        }

        /// <summary>
        /// One static lock guards every cache in every Logic instance, so creating one service
        /// blocks first-time creation of all others; the fields themselves are per instance.
        /// </summary>
        static object locker = new object();
        /// <summary>
        /// Cache for StandAloneLogic, declared here apart from its property.
        /// </summary>
        IStandAloneLogic standAlonelogic;
        /// <summary>
        /// Returns a specialized logic service.
        /// </summary>
        public ISettingsLogic SettingsLogic
        {
            [DebuggerNonUserCode]
            get
            {
                // Same double-checked pattern as the other getters, sharing the static locker.
                if (settingsLogic == null)
                {
                    lock (locker)
                    {
                        if (settingsLogic == null)
                        {
                            // Unlike the other services, this is not built by CreateLogic but
                            // taken from the shared APIManager. Its first use loads that manager's
                            // assembly by reflection, and it throws if no IAPIManager type was
                            // found.
                            settingsLogic = GlobalSettings.APIManager.SettingsLogic;
                        }
                    }
                }


                return settingsLogic;
            }
        }

        /// <summary>
        /// Holds the reference taken from APIManager on first access; later reads do not ask
        /// APIManager again.
        /// </summary>
        private ISettingsLogic settingsLogic;
    }
}
