/*
 * Event data for loading an image by name: the handler reads ImageName and assigns Image, which
 * starts as null and stays null if no handler sets it.
 */
using System;

namespace SelraNia.Office.Common.RibbonCore
{
    public sealed class RibbonLoadImageEventArgs : EventArgs
    {
        private object image;
        private string imageName;

        public object Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        public string ImageName
        {
            get { return this.imageName; }
        }

        internal RibbonLoadImageEventArgs(string name)
        {
            this.imageName = name;
            this.image = null;
        }
    }
}
