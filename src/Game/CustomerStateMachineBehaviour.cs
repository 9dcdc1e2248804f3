using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A state of a customer's animator. The customer's behaviours share one visit (the customer
    /// and the seat it walks to), bound when the first of the customer states below is entered.
    /// </summary>
    public abstract class CustomerStateMachineBehaviour : StateMachineBehaviour
    {
        private Visit _visit;

        public Customer Customer
        {
            get { return _visit != null ? _visit.customer : null; }
        }

        protected ChairNPCWaypoint Seat
        {
            get { return _visit.seat; }
            set { _visit.seat = value; }
        }

        protected void Bind(Animator animator)
        {
            if (_visit != null)
            {
                return;
            }
            Visit visit = new Visit { customer = animator.GetComponentInParent<Customer>() };
            foreach (CustomerStateMachineBehaviour behaviour in animator.GetBehaviours<CustomerStateMachineBehaviour>())
            {
                behaviour._visit = visit;
            }
        }

        private class Visit
        {
            public Customer customer;
            public ChairNPCWaypoint seat;
        }
    }
}
