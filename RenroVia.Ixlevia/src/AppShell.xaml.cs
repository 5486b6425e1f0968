/*
 * A Shell that can be built with or without a TaxiAppSettings, which the second constructor stores
 * before loading its XAML.
 */
using RenroVia.Common;
using RenroVia.Common.Custom;

namespace RenroVia.Ixlevia;

public partial class AppShell : Shell
{
    private TaxiAppSettings settings;
    public AppShell()
    {
        InitializeComponent();
    }
    public AppShell(TaxiAppSettings settings)
    {

        this.settings = settings;
        InitializeComponent();
    }
}
