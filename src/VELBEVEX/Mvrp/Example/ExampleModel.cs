/*
 * Shared singleton model holding the HP value as a ReactiveProperty that presenters read, write
 * and observe.
 */
using UniRx;

namespace VELBEVEX.Mvrp.Example
{
    public class ExampleModel : SingletonClass<ExampleModel>
    {
        private ReactiveProperty<int> hpProperty = new ReactiveProperty<int>();
        public ReactiveProperty<int> HpReadctiveProperty
        {
            get { return hpProperty; }
        }
    }
}
