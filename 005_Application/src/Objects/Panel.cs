/*
 * Panel result wrappers with a success flag, a message and an untyped or typed value, plus
 * combo-box options and named groups of options.
 */
namespace Application.Objects.Panel;

public class SysResult
{
    public bool IsSuccess { get; set; }
    public string Message { get; set; }
    public object Value { get; set; }
}

public class SysResult<T>
{
    public bool IsSuccess { get; set; }
    public string Message { get; set; }
    public T Value { get; set; }
}

public class ComboBoxItems
{
    public string Value { get; set; }
    public string Text { get; set; }
}

public class ComboBoxItemGroups
{
    public string Text { get; set; }
    public List<ComboBoxItems> Items { get; set; }
}
