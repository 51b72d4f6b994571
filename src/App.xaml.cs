using System.Windows;

namespace XamDockManagerTesting
{
    public partial class App : Application
    {
    }
}
