namespace PrinoVex.Gadgets.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up the images of the alert form.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("PrinoVex.Gadgets.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Background of the alert's button panel.
        /// </summary>
        internal static global::System.Drawing.Bitmap helpHead
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("helpHead", resourceCulture))); }
        }

        /// <summary>
        /// Background of the alert form.
        /// </summary>
        internal static global::System.Drawing.Bitmap quarenor_formBack
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("quarenor_formBack", resourceCulture))); }
        }
    }
}
