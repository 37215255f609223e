/*
 * Worker over elements of type T: Init is called once, then Work is called for each element.
 */
namespace WorkManagement
{
    public interface IWorker<T>
    {
        void Init();
        void Work(T element);
    }
}
