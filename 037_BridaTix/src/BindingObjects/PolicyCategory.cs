/*
 * Holds a category and a policy for data binding, each with a display name, and raises
 * PropertyChanged only when a setter receives a value different from the current one. Setting
 * Policy also refreshes PolicyName from the policy's Name member.
 */
using System.ComponentModel;

namespace BridaTix.BindingObjects
{
  public class PolicyCategory : INotifyPropertyChanged
  {
    private dynamic _category;
    private string _categoryName;
    private dynamic _policy;
    private string _policyName;

    public dynamic Category
    {
      get
      {
        return _category;
      }
      set
      {
        // The dynamic comparison is resolved at run time; an equal value returns early, so no
        // event fires.
        if (_category == value)
          return;

        _category = value;

        OnPropertyChanged("Category");
      }
    }
    
    public string CategoryName
    {
      get
      {
        return _categoryName;
      }
      set
      {
        if (_categoryName == value)
          return;

        _categoryName = value;
        
        OnPropertyChanged("CategoryName");
      }
    }
    
    public dynamic Policy
    {
      get
      {
        return _policy;
      }
      set
      {
        if (_policy == value)
          return;

        _policy = value;

        // A null policy gives a null PolicyName, and the PolicyName event fires before the Policy
        // event.
        PolicyName = _policy?.Name;

        OnPropertyChanged("Policy");
      }
    }
    
    public string PolicyName
    {
      get
      {
        return _policyName;
      }
      set
      {
        if (_policyName == value)
          return;

        _policyName = value;

        OnPropertyChanged("PolicyName");
      }
    }

    public PolicyCategory Clone()
    {
      // Shallow copy: the clone shares the Category and Policy objects and the current
      // PropertyChanged subscribers.
      return (PolicyCategory) MemberwiseClone();
    }
    
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
