/*
 * Builds an ObjectModel from the command-line arguments, nothing else.
 */
namespace HotelWizard
{
    static class Program
    {
        static void Main(string[] args)
        {
            new ObjectModel(args);
        }
    }
}
