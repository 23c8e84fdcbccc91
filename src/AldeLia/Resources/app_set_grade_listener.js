// A task on a book page reports its result through window.normeviaSubmitGrade(testId, result, isPercent).
function setGradeListener() {
  window.normeviaSubmitGrade = function (testId, result, isPercent) {
    window.external.Action('ACTION_SUBMIT_CONTENT_TASK', JSON.stringify({ TestResult: String(result), TestId: String(testId), IsPercent: !!isPercent }));
  };
}
