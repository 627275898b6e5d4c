namespace CommonClasses
{
    /// <summary>
    /// Common base of the model's interfaces (HEMModel.IViewToModel, HEMModel.IControllerToModel).
    /// </summary>
    public interface IToModel
    {
    }
}
