/// <summary>
/// Something with an integer weight, read and set through probability.
/// </summary>
public interface IWeighted
{
    int probability { get; set; }
}
