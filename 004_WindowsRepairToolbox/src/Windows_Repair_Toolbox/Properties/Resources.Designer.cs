namespace Windows_Repair_Toolbox.Properties
{
    internal class Resources
    {
        static Resources()
        {
            resourceMan = new global::System.Resources.ResourceManager("Windows_Repair_Toolbox.Properties.Resources", typeof(Resources).Assembly);
        }

        private static global::System.Resources.ResourceManager resourceMan;
    }
}
