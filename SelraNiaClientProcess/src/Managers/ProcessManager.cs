namespace SelraNia.Client.Process.Managers
{
}
