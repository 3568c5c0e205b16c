/*
 * Selects the main (0) or sub (1) stream as an int.
 */
namespace Platform.NORRIDOR.SDKImport
{
    enum StreamTypes : int
    {
        Main = 0,
        Sub = 1
    }
}
