/*
 * Holds one best-practice entry of a template. Its template ID, practice ID, name, type and HTML
 * are fixed at construction, while its Actions list starts empty and is filled afterwards through
 * the getter. Template.GetBestPractice creates one of these for each practice row, passing the
 * template's EntityID. It then adds a TemplatePracticeAction for each action row whose PracticeID
 * matches.
 */
#pragma warning disable 1591
namespace SelraNia.Common.Entities {
    using System;
    using System.Collections.Generic;
    
    public class TemplatePractice {
        private readonly long templateID;
        private readonly long practiceID;
        private readonly string name;
        private readonly SelraNia.Common.BestPractice.BestPracticeType type;
        private readonly string html;
        /// <summary>
        /// This field is not readonly, and Actions returns the list itself, so callers add to it in
        /// place. Because the constructor always creates an empty list, a practice with no matching
        /// action rows still has a non-null, empty Actions.
        /// </summary>
        private List<TemplatePracticeAction> actions;

        public TemplatePractice(long templateID, long practiceID, string name, SelraNia.Common.BestPractice.BestPracticeType type, string html) {
            this.templateID = templateID;
            this.practiceID = practiceID;
            this.name = name;
            this.type = type;
            this.html = html;
            this.actions = new List<TemplatePracticeAction>();
        }
        /// <summary>
        /// Template ID
        /// </summary>
        public long TemplateID {
            get { return this.templateID;}
        }
        
        /// <summary>
        /// Practice unique ID 
        /// </summary>
        public long PracticeID {
            get { return this.practiceID;}
        }
        /// <summary>
        /// Practice's name
        /// </summary>
        public string Name {
            get { return this.name;}
        }
        /// <summary>
        /// Practice's type
        /// </summary>
        public SelraNia.Common.BestPractice.BestPracticeType Type {
            get { return this.type;}
        }
        /// <summary>
        /// Practice's html
        /// </summary>
        public string Html {
            get { return this.html;}
        }
        /// <summary>
        /// Practice's actions
        /// </summary>
        public List<TemplatePracticeAction> Actions {
            get { return this.actions;}
        }
    }
}
