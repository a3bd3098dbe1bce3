namespace WindowsFormsApplication1
{
    /// <summary>
    /// 厳密に型指定されたリソース クラスです（Resource1.resx）。
    /// </summary>
    internal class Resource1
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("WindowsFormsApplication1.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 手のひら（開）カーソル
        /// </summary>
        internal static System.Drawing.Icon hand_open
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("hand_open"); }
        }

        /// <summary>
        /// 手のひら（閉）カーソル
        /// </summary>
        internal static System.Drawing.Icon hand_close
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("hand_close"); }
        }
    }
}
