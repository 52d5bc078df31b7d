using SelraNia.Shared.StateMachines;
using Xunit;

namespace SelraNia.Tests
{
    public class SharedTests
    {
        private const string Definition =
            "<StateMachine>" +
            "<Transition Action='Send'><From ItemStatus='Draft' /><If UserRight='ADMINISTRATOR' /><To ItemStatus='InProgress' UserStatus='InProgress' /></Transition>" +
            "<Transition Action='Complete'><From ItemStatus='InProgress' /><If UserRight='ADMINISTRATOR|RECIPIENT' /><To UserStatus='Completed' /></Transition>" +
            "</StateMachine>";

        private class StateFactory : IStateFactory
        {
            public IState CreateState(IStateMachine machine)
            {
                return new SimpleState(machine);
            }
        }

        private static IAction Action(string name, string userRight)
        {
            SimpleAction action = new SimpleAction(name);
            action.Conditions["UserRight"] = userRight;
            return action;
        }

        private static IState Draft()
        {
            SimpleStateMachine machine = new SimpleStateMachine(Definition, new StateFactory());
            IState state = machine.StateFactory.CreateState(machine);
            state.Properties["ItemStatus"] = "Draft";
            state.Properties["UserStatus"] = "Draft";
            return state;
        }

        [Fact]
        public void StateMachineMovesItemFromStateToState()
        {
            IState sent = Draft().GetNextState(Action("Send", "ADMINISTRATOR"));
            Assert.Equal("InProgress", sent.Properties["ItemStatus"]);
            Assert.Equal("InProgress", sent.Properties["UserStatus"]);

            IState completed = sent.GetNextState(Action("Complete", "RECIPIENT"));
            Assert.Equal("InProgress", completed.Properties["ItemStatus"]);
            Assert.Equal("Completed", completed.Properties["UserStatus"]);
        }

        [Theory]
        [InlineData("Send", "RECIPIENT")]
        [InlineData("Complete", "ADMINISTRATOR")]
        public void ActionNotAllowedInStateLeadsToNone(string action, string userRight)
        {
            IState next = Draft().GetNextState(Action(action, userRight));
            Assert.Equal(SimpleStateMachine.NoValue, next.Properties["ItemStatus"]);
            Assert.Equal(SimpleStateMachine.NoValue, next.Properties["UserStatus"]);
        }
    }
}
