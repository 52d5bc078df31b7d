/*
 * Bundles a task's option flags, notification options and delegate privacy with mail, routing and
 * the current account's strongest document right. Three constructors fill it: from explicit
 * values, from an existing task as seen by the thread session's account, or from that account's
 * defaults for a new task. SubtaskOptions reads or replaces the three subtask-permission bits
 * within Options. IsDirty compares only Options, Notification and Privacy.
 */
using System;
using SelraNia.Common.Entities;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Types {

    public struct TaskOptionsData {
        /// <summary>
        /// Mask of the three subtask-permission bits that SubtaskOptions reads from and writes into
        /// Options.
        /// </summary>
        private static readonly OptionsFlags SUBTASK_PERMISSION =
            OptionsFlags.TASK_ANCESTOR_PRIVATE |
            OptionsFlags.TASK_PARENT_MEMBER_ALL |
            OptionsFlags.TASK_PARENT_MEMBER_NONE;

        public OptionsFlags Options;
        public NotificationOptionsEnum Notification;
        public DelegatePrivacyFlags Privacy;

        [NonSerialized()]
        public SendMailEnum Mail;
        [NonSerialized()]
        public bool Route;
        [NonSerialized()]
        public DocRightsEnum StrongRole;

        public TaskOptionsData(
                OptionsFlags options,
                NotificationOptionsEnum notification,
                DelegatePrivacyFlags privacy,
                SendMailEnum mail,
                bool route,
                DocRightsEnum strongRole) {

            this.Options = options;
            this.Notification = notification;
            this.Privacy = privacy;
            this.Mail = mail;
            this.Route = route;
            this.StrongRole = strongRole;
        }

        /// <summary>
        /// Initialize TaskOptionsData using task entity
        /// </summary>
        public TaskOptionsData(Task task) {
            this.Options = task.Flags;
            // The account ID is read from the thread's session, so this constructor needs a
            // session bound to the calling thread.
            Principal p = PrincipalCache.GetPrincipal(CommonSessionInfo.GetThreadSession().AccountID);
            // Each notification option the principal has on the task adds its flag. For example,
            // having CLOSED and MODIFY but not CLOSED_OTHER_RECIPIENT yields CLOSED | MODIFY, and
            // having none yields NONE.
            Notification =
                (task.HasNotifyOption(p, NotificationOptionsEnum.CLOSED, false) ? NotificationOptionsEnum.CLOSED : NotificationOptionsEnum.NONE) |
                (task.HasNotifyOption(p, NotificationOptionsEnum.CLOSED_OTHER_RECIPIENT, false) ? NotificationOptionsEnum.CLOSED_OTHER_RECIPIENT : NotificationOptionsEnum.NONE) |
                (task.HasNotifyOption(p, NotificationOptionsEnum.MODIFY, false) ? NotificationOptionsEnum.MODIFY : NotificationOptionsEnum.NONE);
            this.Privacy = task.DelegatePrivacy;
            this.Mail = SendMailEnum.REQUESTED;
            this.Route = task.Routed;
            // StrongRole starts at IMPLICIT_VIEWER, and the loop lowers it to the smallest
            // AccessRight granted to the session account, treating lower enum values as stronger
            // rights. If no DocRight matches, it stays IMPLICIT_VIEWER.
            this.StrongRole = DocRightsEnum.IMPLICIT_VIEWER;

            foreach (DocRight dr in task.DocAccessRights) {
                if (dr.PrincipalID == CommonSessionInfo.GetThreadSession().AccountID &&
                    dr.AccessRight < this.StrongRole) {
                    this.StrongRole = dr.AccessRight;
                }
            }
        }

        /// <summary>
        /// Return the default task options depending on user settings (when task is created).
        /// </summary>
        /// <param name="retrieveFromCurrentUser">
        /// Indicated whether task should be created using user defaults. When false, the default values are initialized.
        /// This doesn't effect the Mail and Route flags which are always initialized to default.
        /// </param>
        public TaskOptionsData(bool retrieveFromCurrentUser) {
            // The creator of a new task gets ADMINISTRATOR. Mail and Route get fixed defaults
            // whatever retrieveFromCurrentUser is.
            this.StrongRole = DocRightsEnum.ADMINISTRATOR;
            this.Mail = SendMailEnum.REQUESTED;
            this.Route = false;

            if (retrieveFromCurrentUser) {
                Principal me = PrincipalCache.GetPrincipal(CommonSessionInfo.GetThreadSession().AccountID);
                // Notification is read from the static Principal.CurrentNotifyOptions, whereas
                // Options and Privacy come from the principal looked up above.
                this.Notification = Principal.CurrentNotifyOptions;
                this.Options = me.DefaultTaskOptions;
                this.Privacy = me.DefaultDelegatePrivacy;
            }
            else {
                this.Notification = NotificationOptionsEnum.SYSTEM_DEFAULT;
                this.Options = OptionsFlags.NONE;
                this.Privacy = DelegatePrivacyFlags.NONE;
            }
        }

        public OptionsFlags SubtaskOptions {
            get {
                return Options & SUBTASK_PERMISSION;
            }
            set {
                // Clears the three permission bits in Options and then ORs in value. Value is not
                // masked, so any other bit it carries is also set in Options.
                this.Options = (Options & ~SUBTASK_PERMISSION) | value;
            }
        }

        /// <summary>
        /// Compares each field with Equals, and any difference in Notification, Options or Privacy
        /// makes the data dirty. Mail, Route and StrongRole are not compared.
        /// </summary>
        public bool IsDirty(TaskOptionsData dbVersion) {
            return !this.Notification.Equals(dbVersion.Notification) ||
                !this.Options.Equals(dbVersion.Options) ||
                !this.Privacy.Equals(dbVersion.Privacy);
        }
    }
}
