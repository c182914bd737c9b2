/*
 * Contract for types that expose a single parameterless SaveChanges method.
 */
namespace EVSATO.akkOmi
{
    interface ISupportSaving
    {
        void SaveChanges();
    }
}
