namespace BakalarkaSql.Models
{
    /// <summary>
    /// JSON answer of the Delete actions: whether the item was deleted.
    /// </summary>
    public class JsonResultModel<T>
    {
        public JsonResultModel(T result)
        {
            Result = result;
        }

        public T Result { get; private set; }
    }
}
