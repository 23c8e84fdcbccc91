// Brings the task with the given data-test id into view and marks it.
function scrollToDataTestLink(dataTestId) {
  var tasks = document.querySelectorAll('[data-test]');
  for (var i = 0; i < tasks.length; i++) {
    if (tasks[i].getAttribute('data-test') == dataTestId) {
      tasks[i].className += ' normevia-target-task';
      if (tasks[i].scrollIntoView) tasks[i].scrollIntoView();
      return;
    }
  }
}
