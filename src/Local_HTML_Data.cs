/*
 * Keeps whole HTML documents as string fields of one object, so a web view can load a quiz, a
 * practice test, a result view, a flash-card deck, a score chart, an annotation reader, a video
 * player or a question list without reading page files. Each page takes its styles and scripts
 * from local asset paths, and from network hosts for fonts, the Annotator demo and the YouTube
 * player. Pages report back through global bridge objects such as ResultInterface, JSInterface,
 * ReadJSInterface or webkit.messageHandlers, which must already exist in the page. Getters return
 * the current field; the quiz, score and flash-card pages also have setters whose changes stay
 * with that instance.
 */
using System;

namespace WelneNia
{
    /// <summary>
    /// Has no static members, so every instance starts from the literal pages below, and setter
    /// changes belong to that instance alone. With no access modifier the class is internal, and
    /// fields declared without one are private: practiceHtmlString, videoHtml and demoHTML are
    /// reachable only through their getters, while qaHtml and exampleHTML are public fields that
    /// any code holding the instance can read or reassign.
    /// </summary>
    class Local_HTML_Data
    {
        /// <summary>
        /// Quiz page whose script blocks run in document order. First come the helpers that show
        /// the continue, submit and force-submit Bootstrap modals, then backPressed, which calls
        /// ResultInterface.backPressed, then webmcq.js, timer.js and totalTimer.js. The last block
        /// declares the quiz variables and passes them to createMCQ. This string does not define
        /// createMCQ, so the asset scripts loaded above that block must supply it before it runs.
        /// The stored declarations hold empty strings and false, and createMCQ receives whatever
        /// they hold at that moment. renderMathInElement follows createMCQ because KaTeX
        /// auto-render only typesets text already in the DOM.
        /// </summary>
        String qaHtmlString = "<!DOCTYPE html>\n" +
                "<head>\n" +
                "    <meta charset=\"UTF-8\">\n" +
                "    <title>Practice</title>\n" +
                "    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, user-scalable=no\">\n" +
                "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/katex/katex.min.css\"/>\n" +
                "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/css/bootstrap.min.css\"/>\n" +
                "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/iconfont/icofont.css\"/>\n" +
                "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/iconfont/material-icons.css\"/>\n" +
                "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/css/webquiz.css\"/>\n" +
                "    <script type=\"text/javascript\" src=\"file:///android_asset/katex/katex.min.js\"></script>\n" +
                "    <script type=\"text/javascript\" src=\"file:///android_asset/katex/contrib/auto-render.min.js\"></script>\n" +
                "    <script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/jquery-3.2.1.min.js\"></script>\n" +
                "    <script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/bootstrap.min.js\"></script>\n" +
                "    <script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/gstatic-loader.js\"></script>\n" +
                "<style>img{\n" +
                "width:auto !important;\n" +
                "height:auto !important;\n" +
                "max-height:100% !important;\n" +
                "max-width:100% !important;\n" +
                "}" +
                "  </style>\n" +
                "\n" +
                "</head>\n" +
                "\n" +
                "<body>\n" +
                "\n" +
                "<div class=\"sub-header\">\n" +
                "    <div class=\"overlay-container\"></div>\n" +
                "\n" +
                "    <div class=\"submit\">\n" +
                "        <div class=\"container\">\n" +
                "            <div class=\"d-flex justify-content-between align-items-center\">\n" +
                "                <div class=\"tim-wrapper\">\n" +
                "                    <div class=\"d-flex align-items-center\">\n" +
                "                        <svg id=\"time-progress\" width=\"28\" viewBox=\"0 0 220 220\" xmlns=\"http://www.w3.org/2000/svg\">\n" +
                "                            <g  transform=\"translate(110,110)\">\n" +
                "                                <circle r=\"100\" class=\"e-c-progress\"/>\n" +
                "                                <g id=\"e-pointer\">\n" +
                "\n" +
                "                                </g>\n" +
                "                            </g>\n" +
                "                            <g  transform=\"translate(110,110)\">\n" +
                "                                <circle r=\"100\" class=\"e-c-base\"/>\n" +
                "                            </g>\n" +
                "\n" +
                "                        </svg>\n" +
                "                        <button class=\"play\" id=\"pause\"></button>\n" +
                "                        <div>\n" +
                "                            <div  id=\"sectionSelectionDiv\" style=\"display: none\">\n" +
                "                                <select id=\"sectionSelection\" onchange=\"sectionChanged()\">\n" +
                "                                    <option value=\"1\">General Aptitude</option>\n" +
                "                                    <option value=\"2\">Section2</option>\n" +
                "                                    <option value=\"3\">Section3</option>\n" +
                "                                </select>\n" +
                "                                <select id=\"width_tmp_select\">\n" +
                "                                   <option id=\"width_tmp_option\"></option>\n" +
                "                               </select>" +
                "                            </div>\n" +
                "                            <span class=\"timer display-remain-time\">00.00</span>\n" +
                "                        </div>\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "                <div class=\"read-backarrow\"><i class=\"material-icons\">arrow_back</i></div>\n" +
                "                <div class=\"submitWrapper\"><button type=\"Submit\" class=\"btn-submit\" onclick=\"javascript:submitTest()\">Submit</button> </div>\n" +
                "            </div>\n" +
                "        </div>\n" +
                "    </div>\n" +
                "    <div class=\"options container\">\n" +
                "\n" +
                "        <p><span class=\"answered\">Questions</span>:<span class=\"totalquestion\" id=\"totalQuestions\"></span></p>\n" +
                "        <div class=\"menu-wrapper\">\n" +
                "            <a class=\"language\" onclick=\"javascript:changeLanguage();\" id=\"changeLanguage\" style=\"display: none\"></a>\n" +
                "            <button class=\"menu\" onclick=\"javascript:opensideNav() \"></button>\n" +
                "        </div>\n" +
                "\n" +
                "        <div class=\"que-side-menu\">\n" +
                "            <button class=\"close-menu\" onclick=\"javascript:closesideNav() \">\n" +
                "                <span></span>\n" +
                "            </button>\n" +
                "<div class=\"indication-wrapper\">" +
                "            <div class=\"container\">\n" +
                "                <div class=\"d-flex justify-content-between indicator\">\n" +
                "                    <div class=\"answered\">\n" +
                "                        <p><span class=\"circle\"></span>Answered</p>\n" +
                "                    </div>\n" +
                "                    <div class=\"unanswered\">\n" +
                "                        <p><span class=\"circle\"></span>Unanswered</p>\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "                <div class=\"d-flex justify-content-between indicator\">\n" +
                "                    <div class=\"review\">\n" +
                "                        <p><span class=\"circle\"></span>Marked for review</p>\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "</div>\n" +
                "            </div>\n" +
                "            <div class=\"tab\">\n" +
                "                <ul class=\"nav nav-tabs\" role=\"tablist\">\n" +
                "                    <li class=\"nav-item\">\n" +
                "                        <a class=\"nav-link active\" data-toggle=\"tab\" href=\"#grid\">GRID</a>\n" +
                "                    </li>\n" +
                "                    <li class=\"nav-item\">\n" +
                "                        <a class=\"nav-link\" data-toggle=\"tab\" href=\"#list\">LIST</a>\n" +
                "                    </li>\n" +
                "                </ul>\n" +
                "                <div class=\"tab-content\">\n" +
                "\n" +
                "                    <div id=\"grid\" class=\"container tab-pane active grid\"><br></div>\n" +
                "\n" +
                "                    <div id=\"list\" class=\"container list tab-pane fade\"><br></div>\n" +
                "\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "            </div>\n" +
                "        </div>\n" +
                "\n" +
                "    </div>\n" +
                "\n" +
                "\n" +
                "<div class=\"result-menu\">\n" +
                "    <div class=\"container d-flex justify-content-between align-items-center\">\n" +
                "        <i class=\"material-icons\" onclick='javascript:backPressed();'>\n" +
                "            arrow_back\n" +
                "        </i>\n" +
                "        <h2>Result-Excercise</h2>\n" +
                "<p><button class=\"language\" onclick=\"javascript:changeLanguage();\" id=\"changeLanguage1\" style=\"display: none\"></button></p>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class=\"mt-fixed\">\n" +
                "    <form name=\"quiz\" class=\"col-xs-12\" method=\"post\">\n" +
                "        <div id=\"question-block\"></div>\n" +
                "    </form>\n" +
                "\n" +
                "    <div id=\"answer-block\" style=\"display: none\"></div>\n" +
                "<div class='ans-tab' style=''>\n" +
                "                <ul class='nav nav-tabs'>\n" +
                "                <li class='nav-item'><a class='nav-link alls' data-toggle='tab' href='#alls'><span> &#8226;</span>All</a></li>\n" +
                "                <li class='nav-item'><a class='nav-link correct' data-toggle='tab' href='#correct'><span> &#8226;</span>Correct</a></li>\n" +
                "                <li class='nav-item'><a class='nav-link incorrect' data-toggle='tab' href='#incorrect'><span> &#8226;</span>Incorrect</a></li>\n" +
                "                <li class='nav-item'><a class='nav-link skipped' data-toggle='tab' href='#skipped'><span> &#8226;</span>Skipped</a></li>\n" +
                "                </ul>\n" +
                "            </div>\n" +
                "        <div class='tab-content'>\n" +
                "    <div class='tab-pane' id='alls'>\n" +
                "    </div>\n" +
                "    <div class='tab-pane' id='correct'>\n" +
                "    </div>\n" +
                "            <div class='tab-pane' id='incorrect'>\n" +
                "            </div>\n" +
                "            <div class='tab-pane' id='skipped'>\n" +
                "            </div>\n" +
                "\n" +
                "        </div></div>\n" +
                "<div class=\"modal fade\" id=\"continue-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
                "    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
                "        <div class=\"modal-content\">\n" +
                "\n" +
                "            <!-- Modal Header -->\n" +
                "            <div class=\"modal-header\">\n" +
                "\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal body -->\n" +
                "            <div class=\"modal-body\" id=\"temp-mod\">\n" +
                "              <div class=\"content-wrapper\">\n" +
                "                  <p class=\"timeup\">Time's Up!</p>\n" +
                "                  <h4 id=\"completed-subject\">The time to complete this section has ended.</h4>\n" +
                "                  <p class=\"comingup\">COMING UP - <span id=\"comingup-subject\"></span></p>\n" +
                "              </div>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal footer -->\n" +
                "            <div class=\"modal-footer\">\n" +
                "            <button onclick=\"javascript: nextSection();\" data-dismiss=\"modal\" class=\"btn btn-continue\">Continue</button>\n" +
                "            </div>\n" +
                "\n" +
                "        </div>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class=\"modal fade\" id=\"submit-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
                "    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
                "        <div class=\"modal-content\">\n" +
                "\n" +
                "            <!-- Modal Header -->\n" +
                "            <div class=\"modal-header\">\n" +
                "                 <h1 class=\"mt-2\">Submit test ?</h1>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal body -->\n" +
                "            <div class=\"modal-body text-center\" id=\"submitTest\">\n" +
                "                <p class=\"summary\">Summary</p>\n" +
                "               <span id='noOfQuestions'>(Total Questions:100)</span>\n" +
                "               <div class=\"d-flex justify-content-center\">\n" +
                "                   <div>\n" +
                "                        <div class=\"d-flex align-items-center mt-4\">\n" +
                "                            <div class=\"circle answered\" id=\"answered\"><span>38</span></div>\n" +
                "                            <p>Answered</p>\n" +
                "                        </div>\n" +
                "                        <div class=\"d-flex align-items-center mt-3\">\n" +
                "                            <div class=\"circle unanswered\" id=\"unanswered\"><span>38</span></div>\n" +
                "                            <p>Unanswered</p>\n" +
                "                        </div>\n" +
                "                        <div class=\"d-flex align-items-center mt-3\">\n" +
                "                            <div class=\"circle review\" id=\"review\"><span>38</span></div>\n" +
                "                            <p>Marked for Review</p>\n" +
                "                        </div>\n" +
                "                   </div>\n" +
                "               </div>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal footer -->\n" +
                "            <div class=\"modal-footer\">\n" +
                "\n" +
                "            <button type=\"button\" class=\"btn btn-secondary Resume\" data-dismiss=\"modal\">Resume</button>\n" +
                "                <button onclick=\"javascript:this.disabled=true;this.value='Submitting...';submitForm();\" data-dismiss=\"modal\" class=\"btn submit\">SUBMIT</button>\n" +
                "            </div>\n" +
                "\n" +
                "        </div>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class=\"modal fade\" id=\"force-submit-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
                "    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
                "        <div class=\"modal-content\">\n" +
                "\n" +
                "            <!-- Modal Header -->\n" +
                "            <div class=\"modal-header\">\n" +
                "\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal body -->\n" +
                "            <div class=\"modal-body\" id=\"submitTest\">\n" +
                "                <h1 class=\"submit\">Submit ?</h1>\n" +
                "                <p>Your test will be submitted now. </p>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal footer -->\n" +
                "            <div class=\"modal-footer\">\n" +
                "                <button onclick=\"javascript:this.disabled=true;this.value='Submitting...';submitForm();\" data-dismiss=\"modal\" class=\"btn submit\">SUBMIT</button>\n" +
                "\n" +
                "            </div>\n" +
                "\n" +
                "        </div>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class='modal fade' id='report-que'>\n" +
                "<div class='modal-dialog modal-dialog-centered modal-sm'>\n" +
                "<div class='modal-content'>\n" +
                "<div class='modal-header'>\n" +
                "<h4 class='modal-title'>Report the question <i class='material-icons'>error</i> </h4>\n" +
                "<button type='button' class='close' data-dismiss='modal'>&times;</button>\n" +
                "</div>\n" +
                "<div class='modal-body'>\n" +
                "<label class='containers'>Spelling Mistake\n" +
                "<input type='checkbox' checked='checked' id=\"spellingMistake\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers'>Direction not given\n" +
                "<input type='checkbox' id=\"directionNotGiven\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers'>Graph / Image not visible\n" +
                "<input type='checkbox' id=\"imageNotVisible\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers' >Incomplete question\n" +
                "<input type='checkbox' id=\"incompleQuestion\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers'>Other Issues\n" +
                "<input type='checkbox' id=\"otherIssues\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<div class='letusknow'>\n" +
                "<textarea placeholder='Let us know' id=\"moreInformation\"></textarea>\n" +
                "</div>\n" +
                "</div>\n" +
                "<div class='modal-footer'>\n" +
                "<button type='button' class='btn btn-submit' onclick=\"openIssueSubmit()\">Submit</button>\n" +
                "</div>\n" +
                "</div>\n" +
                "</div>\n" +
                "</div>\n" +
                "<script>\n" +
                "function elementExists(elementId){\n" +
                "   var element =  document.getElementById(elementId);\n" +
                "   if (typeof(element) != 'undefined' && element != null)\n" +
                "   {\n" +
                "      return true;\n" +
                "   }\n" +
                "   else{\n" +
                "       return false;\n" +
                "   }\n" +
                "}\n" +
                "    function continueTest() {\n" +
                "     $('#continue-test').modal('show');\n" +
                "    }\n" +
                "    function submitTest() {\n" +
                "answeredUnanswered();\n" +
                "        $('#submit-test').modal('show');\n" +
                "    }\n" +
                "    function forceSubmitTest() {\n" +
                "        $('#force-submit-test').modal('show');\n" +
                "    }\n" +
                "</script>\n" +
                "<script>\n" +
                "function backPressed() {\n" +
                "console.log('back pressed')\n" +
                "ResultInterface.backPressed();\n" +
                " }\n" +
                "$(document).ready(function() {\n" +
                "       $('#sectionSelection').change(function(){\n" +
                "           $(\"#width_tmp_option\").html($('#sectionSelection option:selected').text());\n" +
                "           $(this).width($(\"#width_tmp_select\").width());\n" +
                "       });\n" +
                "   });" +
                "</script>\n" +
                "<script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/webmcq.js\"></script>\n" +
                "<script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/timer.js\"></script>\n" +
                "<script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/totalTimer.js\"></script>\n" +
                "\n" +
                "<script>\n\n\n\n\n" +
                "</script>\n" +
                "<script>\n\n\n" +
                " var jsonstring='';\n\n" +
                " var cList='';\n\n" +
                " var name='';\n\n" +
                " var isPassage=false;\n\n" +
                " var passage='';\n\n" +
                " var tempExamMst='';\n\n" +
                " var tempExamDtl='';\n\n" +
                " var tempTestSeries='';\n\n" +
                " var useDiffLanguage=false;\n\n" +
                " var activityType='';\n\n" +
                " var testEndDate='';\n\n" +
                " var testResultDate='';\n\n" +
                " var isSecondLanguageAvailable=false;\n" +
                "    createMCQ(jsonstring, isPassage, passage, cList, name,tempExamMst,tempExamDtl,tempTestSeries,useDiffLanguage,'app', activityType);\n" +
                "    renderMathInElement(document.body);\n" +
                "$('#answer-block').on('click', '.show-explanation-btn', function(e) {\n" +
                "    e.preventDefault();\n" +
                "    $(this).parents('.show-explanation').next('.correct-answer-explanation').slideToggle(100);\n" +
                "    $(this).html($(this).html() == 'Show Explanation' ? 'Hide Explanation' : 'Show Explanation');\n" +
                "});\n\n\n\n\n\n" +
                "</script>\n\n\n" +
                "</body>\n" +
                "</html>";
        /// <summary>
        /// Same quiz layout and script order as qaHtmlString, with these differences: moment.min.js
        /// is loaded in the head, the header shows a Total Time Left label and a hidden total-time
        /// block, and the back arrow calls goBack. backPressed reports to JSInterface instead of
        /// ResultInterface. forceSubmitTest calls submitForm straight away instead of opening the
        /// force-submit modal. In both pages submitTest runs answeredUnanswered before it opens the
        /// submit modal, so whatever that function writes into the summary circles is already in
        /// place when the dialog appears.
        /// </summary>
        private String practiceHtmlString = "<!DOCTYPE html>\n<html>\n<head>\n    <meta charset=\"UTF-8\">\n"
            + "    <title>Practice</title>\n"
            + "    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, user-scalable=no\">\n"
            + "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/katex/katex.min.css\"/>\n"
            + "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/css/bootstrap.min.css\"/>\n"
            + "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/iconfont/icofont.css\"/>\n"
            + "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/iconfont/material-icons.css\"/>\n"
            + "    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/mcqnew/assets/stylesheets/css/webquiz.css\"/>\n"
            + "    <script type=\"text/javascript\" src=\"file:///android_asset/katex/katex.min.js\"></script>\n"
            + "    <script type=\"text/javascript\" src=\"file:///android_asset/katex/contrib/auto-render.min.js\"></script>\n"
            + "    <script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/jquery-3.2.1.min.js\"></script>\n"
            + "    <script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/bootstrap.min.js\"></script>\n"
            + "    <script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/gstatic-loader.js\"></script>\n"
            + "    <script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/moment.min.js\"></script>\n"
            + "<style>img{\n" +
                "width:auto !important;\n" +
                "height:auto !important;\n" +
                "max-height:100% !important;\n" +
                "max-width:100% !important;\n" +
                "}" +
                "  </style>\n" +
                "\n" +
                "</head>\n" +
                "\n" +
                "<body>\n" +
                "\n" +
                "<div class=\"sub-header\">\n" +
                "    <div class=\"overlay-container\"></div>\n" +
                "\n" +
                "    <div class=\"submit\">\n" +
                "    <div class=\"container\">\n" +
                "        <div class=\"d-flex justify-content-between align-items-center svg-timer\">\n" +
                "            <div class=\"time-wrapper\">\n" +
                "                <div>\n" +
                "                    <div id=\"sectionSelectionDiv\" style=\"display: none\">\n" +
                "                        <select id=\"sectionSelection\" onchange=\"sectionChanged()\">\n" +
                "                            <option value=\"1\">General Aptitude</option>\n" +
                "                            <option value=\"2\">Section2</option>\n" +
                "                            <option value=\"3\">Section3</option>\n" +
                "                        </select>\n" +
                "                        <select id=\"width_tmp_select\">\n" +
                "                            <option id=\"width_tmp_option\"></option>\n" +
                "                        </select>\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "                <div class=\"d-flex align-items-center\">\n" +
                "                    <div class=\"normal-time\">\n" +
                "                        <svg id=\"time-progress\" width=\"28\" viewBox=\"0 0 220 220\" xmlns=\"http://www.w3.org/2000/svg\">\n" +
                "                            <g  transform=\"translate(110,110)\">\n" +
                "                                <circle r=\"100\" class=\"e-c-progress\"/>\n" +
                "                                <g id=\"e-pointer\">\n" +
                "                                </g>\n" +
                "                            </g>\n" +
                "                            <g  transform=\"translate(110,110)\">\n" +
                "                                <circle r=\"100\" class=\"e-c-base\"/>\n" +
                "                            </g>\n" +
                "                        </svg>\n" +
                "                        <button class=\"play\" id=\"pause\" data-setter=\"\"></button>\n" +
                "                    </div>\n" +
                "                    <div class=\"sectiontime-wrapper\">\n" +
                "                        <p class=\"timeLeft tot-time-text\">Total Time Left</p>\n" +
                "                        <span class=\"timer display-remain-time\">00.00</span>\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "            </div>\n" +
                "            <div class=\"read-backarrow\"><i class=\"material-icons\" onclick=\"goBack();\">keyboard_backspace</i></div>\n" +
                "            <div class=\"text-right\">\n" +
                "                <div class=\"submitWrapper\">\n" +
                "                    <button type=\"Submit\" class=\"btn-submit btn bg-yellow\" onclick=\"javascript:submitTest()\">Submit</button>\n" +
                "                </div>\n" +
                "                <div class=\"total-time-wrapper text-right\" style=\"display:none;\">\n" +
                "                <p class=\"timeLeft\">Total Time Left</p>\n" +
                "                <p class=\"total-test-time totalTimeLeft\">00.00</p>\n" +
                "                </div>\n" +
                "            </div>\n" +
                "        </div>\n" +
                "    </div>\n" +
                "</div>\n" +
                "    <div class=\"options container\">\n" +
                "\n" +
                "        <p><span class=\"answered\">Questions</span>:<span class=\"totalquestion\" id=\"totalQuestions\"></span></p>\n" +
                "        <div class=\"menu-wrapper\">\n" +
                "            <a class=\"language\" onclick=\"javascript:changeLanguage();\" id=\"changeLanguage\" style=\"display: none\"></a>\n" +
                "            <button class=\"menu\" onclick=\"javascript:opensideNav() \"></button>\n" +
                "        </div>\n" +
                "\n" +
                "        <div class=\"que-side-menu\">\n" +
                "            <button class=\"close-menu\" onclick=\"javascript:closesideNav() \">\n" +
                "                <span></span>\n" +
                "            </button>\n" +
                "<div class=\"indication-wrapper\">" +
                "            <div class=\"container\">\n" +
                "                <div class=\"d-flex justify-content-between indicator\">\n" +
                "                    <div class=\"answered\">\n" +
                "                        <p><span class=\"circle\"></span>Answered</p>\n" +
                "                    </div>\n" +
                "                    <div class=\"unanswered\">\n" +
                "                        <p><span class=\"circle\"></span>Unanswered</p>\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "                <div class=\"d-flex justify-content-between indicator\">\n" +
                "                    <div class=\"review\">\n" +
                "                        <p><span class=\"circle\"></span>Marked for review</p>\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "</div>\n" +
                "            </div>\n" +
                "            <div class=\"tab\">\n" +
                "                <ul class=\"nav nav-tabs\" role=\"tablist\">\n" +
                "                    <li class=\"nav-item\">\n" +
                "                        <a class=\"nav-link active\" data-toggle=\"tab\" href=\"#grid\">GRID</a>\n" +
                "                    </li>\n" +
                "                    <li class=\"nav-item\">\n" +
                "                        <a class=\"nav-link\" data-toggle=\"tab\" href=\"#list\">LIST</a>\n" +
                "                    </li>\n" +
                "                </ul>\n" +
                "                <div class=\"tab-content\">\n" +
                "\n" +
                "                    <div id=\"grid\" class=\"container tab-pane active grid\"><br></div>\n" +
                "\n" +
                "                    <div id=\"list\" class=\"container list tab-pane fade\"><br></div>\n" +
                "\n" +
                "                    </div>\n" +
                "                </div>\n" +
                "            </div>\n" +
                "        </div>\n" +
                "\n" +
                "    </div>\n" +
                "\n" +
                "\n" +
                "<div class=\"result-menu\">\n" +
                "    <div class=\"container d-flex justify-content-between align-items-center\">\n" +
                "        <i class=\"material-icons\" onclick='javascript:backPressed();'>\n" +
                "            arrow_back\n" +
                "        </i>\n" +
                "        <h2>Result-Excercise</h2>\n" +
                "<p><button class=\"language\" onclick=\"javascript:changeLanguage();\" id=\"changeLanguage1\" style=\"display: none\"></button></p>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class=\"mt-fixed\">\n" +
                "    <form name=\"quiz\" class=\"col-xs-12\" method=\"post\">\n" +
                "        <div id=\"question-block\"></div>\n" +
                "    </form>\n" +
                "\n" +
                "    <div id=\"answer-block\" style=\"display: none\"></div>\n" +
                "<div class='ans-tab' style=''>\n" +
                "                <ul class='nav nav-tabs'>\n" +
                "                <li class='nav-item'><a class='nav-link alls' data-toggle='tab' href='#alls'><span> &#8226;</span>All</a></li>\n" +
                "                <li class='nav-item'><a class='nav-link correct' data-toggle='tab' href='#correct'><span> &#8226;</span>Correct</a></li>\n" +
                "                <li class='nav-item'><a class='nav-link incorrect' data-toggle='tab' href='#incorrect'><span> &#8226;</span>Incorrect</a></li>\n" +
                "                <li class='nav-item'><a class='nav-link skipped' data-toggle='tab' href='#skipped'><span> &#8226;</span>Skipped</a></li>\n" +
                "                </ul>\n" +
                "            </div>\n" +
                "        <div class='tab-content'>\n" +
                "    <div class='tab-pane' id='alls'>\n" +
                "    </div>\n" +
                "    <div class='tab-pane' id='correct'>\n" +
                "    </div>\n" +
                "            <div class='tab-pane' id='incorrect'>\n" +
                "            </div>\n" +
                "            <div class='tab-pane' id='skipped'>\n" +
                "            </div>\n" +
                "\n" +
                "        </div></div>\n" +
                "<div class=\"modal fade\" id=\"continue-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
                "    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
                "        <div class=\"modal-content\">\n" +
                "\n" +
                "            <!-- Modal Header -->\n" +
                "            <div class=\"modal-header\">\n" +
                "\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal body -->\n" +
                "            <div class=\"modal-body\" id=\"temp-mod\">\n" +
                "              <div class=\"content-wrapper\">\n" +
                "                  <p class=\"timeup\">Time's Up!</p>\n" +
                "                  <h4 id=\"completed-subject\">The time to complete this section has ended.</h4>\n" +
                "                  <p class=\"comingup\">COMING UP - <span id=\"comingup-subject\"></span></p>\n" +
                "              </div>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal footer -->\n" +
                "            <div class=\"modal-footer\">\n" +
                "            <button onclick=\"javascript: nextSection();\" data-dismiss=\"modal\" class=\"btn btn-continue\">Continue</button>\n" +
                "            </div>\n" +
                "\n" +
                "        </div>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class=\"modal fade\" id=\"submit-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
                "    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
                "        <div class=\"modal-content\">\n" +
                "\n" +
                "            <!-- Modal Header -->\n" +
                "            <div class=\"modal-header\">\n" +
                "                 <h1 class=\"mt-2\">Submit test ?</h1>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal body -->\n" +
                "            <div class=\"modal-body text-center\" id=\"submitTest\">\n" +
                "                <p class=\"summary\">Summary</p>\n" +
                "               <span id='noOfQuestions'>(Total Questions:100)</span>\n" +
                "               <div class=\"d-flex justify-content-center\">\n" +
                "                   <div>\n" +
                "                        <div class=\"d-flex align-items-center mt-4\">\n" +
                "                            <div class=\"circle answered\" id=\"answered\"><span>38</span></div>\n" +
                "                            <p>Answered</p>\n" +
                "                        </div>\n" +
                "                        <div class=\"d-flex align-items-center mt-3\">\n" +
                "                            <div class=\"circle unanswered\" id=\"unanswered\"><span>38</span></div>\n" +
                "                            <p>Unanswered</p>\n" +
                "                        </div>\n" +
                "                        <div class=\"d-flex align-items-center mt-3\">\n" +
                "                            <div class=\"circle review\" id=\"review\"><span>38</span></div>\n" +
                "                            <p>Marked for Review</p>\n" +
                "                        </div>\n" +
                "                   </div>\n" +
                "               </div>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal footer -->\n" +
                "            <div class=\"modal-footer\">\n" +
                "\n" +
                "            <button type=\"button\" class=\"btn btn-secondary Resume\" data-dismiss=\"modal\">Resume</button>\n" +
                "                <button onclick=\"javascript:this.disabled=true;this.value='Submitting...';submitForm();\" data-dismiss=\"modal\" class=\"btn submit\">SUBMIT</button>\n" +
                "            </div>\n" +
                "\n" +
                "        </div>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class=\"modal fade\" id=\"force-submit-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
                "    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
                "        <div class=\"modal-content\">\n" +
                "\n" +
                "            <!-- Modal Header -->\n" +
                "            <div class=\"modal-header\">\n" +
                "\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal body -->\n" +
                "            <div class=\"modal-body\" id=\"submitTest\">\n" +
                "                <h1 class=\"submit\">Submit ?</h1>\n" +
                "                <p>Your test will be submitted now. </p>\n" +
                "            </div>\n" +
                "\n" +
                "            <!-- Modal footer -->\n" +
                "            <div class=\"modal-footer\">\n" +
                "                <button onclick=\"javascript:this.disabled=true;this.value='Submitting...';submitForm();\" data-dismiss=\"modal\" class=\"btn submit\">SUBMIT</button>\n" +
                "\n" +
                "            </div>\n" +
                "\n" +
                "        </div>\n" +
                "    </div>\n" +
                "</div>\n" +
                "<div class='modal fade' id='report-que'>\n" +
                "<div class='modal-dialog modal-dialog-centered modal-sm'>\n" +
                "<div class='modal-content'>\n" +
                "<div class='modal-header'>\n" +
                "<h4 class='modal-title'>Report the question <i class='material-icons'>error</i> </h4>\n" +
                "<button type='button' class='close' data-dismiss='modal'>&times;</button>\n" +
                "</div>\n" +
                "<div class='modal-body'>\n" +
                "<label class='containers'>Spelling Mistake\n" +
                "<input type='checkbox' checked='checked' id=\"spellingMistake\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers'>Direction not given\n" +
                "<input type='checkbox' id=\"directionNotGiven\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers'>Graph / Image not visible\n" +
                "<input type='checkbox' id=\"imageNotVisible\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers' >Incomplete question\n" +
                "<input type='checkbox' id=\"incompleQuestion\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<label class='containers'>Other Issues\n" +
                "<input type='checkbox' id=\"otherIssues\">\n" +
                "<span class='checkmark'></span>\n" +
                "</label>\n" +
                "<div class='letusknow'>\n" +
                "<textarea placeholder='Let us know' id=\"moreInformation\"></textarea>\n" +
                "</div>\n" +
                "</div>\n" +
                "<div class='modal-footer'>\n" +
                "<button type='button' class='btn btn-submit' onclick=\"openIssueSubmit()\">Submit</button>\n" +
                "</div>\n" +
                "</div>\n" +
                "</div>\n" +
                "</div>\n" +
                "<script>\n" +
                "function elementExists(elementId){\n" +
                "   var element =  document.getElementById(elementId);\n" +
                "   if (typeof(element) != 'undefined' && element != null)\n" +
                "   {\n" +
                "      return true;\n" +
                "   }\n" +
                "   else{\n" +
                "       return false;\n" +
                "   }\n" +
                "}\n" +
                "    function continueTest() {\n" +
                "     $('#continue-test').modal('show');\n" +
                "    }\n" +
                "    function submitTest() {\n" +
                "answeredUnanswered();\n" +
                "        $('#submit-test').modal('show');\n" +
                "    }\n" +
                "    function forceSubmitTest() {\n" +
                "        //$('#force-submit-test').modal('show');\n" +
                "        submitForm();\n" +
                "    }\n" +
                "</script>\n" +
                "<script>\n" +
                "function backPressed() {\n" +
                "console.log('back pressed')\n" +
                "JSInterface.backPressed();\n" +
                " }\n" +
                "$(document).ready(function() {\n" +
                "       $('#sectionSelection').change(function(){\n" +
                "           $(\"#width_tmp_option\").html($('#sectionSelection option:selected').text());\n" +
                "           $(this).width($(\"#width_tmp_select\").width());\n" +
                "       });\n" +
                "   });" +
                "</script>\n" +
                "<script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/webmcq.js\"></script>\n" +
                "<script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/timer.js\"></script>\n" +
                "<script type=\"text/javascript\" src=\"file:///android_asset/mcqnew/assets/js/totalTimer.js\"></script>\n" +
                "\n" +
                "<script>\n\n\n\n\n" +
                "</script>\n" +
                "<script>\n\n\n" +
                " var jsonstring='';\n\n" +
                " var cList='';\n\n" +
                " var name='';\n\n" +
                " var isPassage=false;\n\n" +
                " var passage='';\n\n" +
                " var tempExamMst='';\n\n" +
                " var tempExamDtl='';\n\n" +
                " var tempTestSeries='';\n\n" +
                " var useDiffLanguage=false;\n\n" +
                " var activityType='';\n\n" +
                " var testEndDate='';\n\n" +
                " var testResultDate='';\n\n" +
                " var isSecondLanguageAvailable=false;\n" +
                "    createMCQ(jsonstring, isPassage, passage, cList, name,tempExamMst,tempExamDtl,tempTestSeries,useDiffLanguage,'app', activityType);\n" +
                "    renderMathInElement(document.body);\n" +
                "$('#answer-block').on('click', '.show-explanation-btn', function(e) {\n" +
                "    e.preventDefault();\n" +
                "    $(this).parents('.show-explanation').next('.correct-answer-explanation').slideToggle(100);\n" +
                "    $(this).html($(this).html() == 'Show Explanation' ? 'Hide Explanation' : 'Show Explanation');\n" +
                "});\n\n\n\n\n\n" +
                "</script>\n\n\n" +
                "</body>\n" +
                "</html>";

        /// <summary>
        /// Flash-card page built on a Bootstrap carousel with data-interval false, so slides change
        /// only through the prev and next controls or the indicators, never on a timer. The
        /// carousel body #content-data-flashCards starts empty, and the indicator list holds one
        /// entry for slide 0; nothing in this string adds slides, so the cards shown come from
        /// displayFlashCards. The closing script calls displayFlashCards(data) without declaring
        /// data, so an earlier script must define a global named data or the call throws a
        /// ReferenceError. The .dflexFlash row is 100vh tall with centred items, which places the
        /// card in the vertical middle of the screen.
        /// </summary>
        String flashCardHtml = "<!DOCTYPE html>\n" +
"<html>\n" +
"<head>\n" +
"  <title>Mobile Flash Card</title>\n" +
"  <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, user-scalable=no\">\n" +
"  <link rel=\"stylesheet\" href=\"file:///android_asset/mobileFlashCard/css/bootstrap.min.css\">\n" +
"  <link rel=\"stylesheet\" href=\"file:///android_asset/mobileFlashCard/css/mobileFlashCard.css\">\n" +
"\n" +
"  <link href=\"https://fonts.googleapis.com/css?family=Montserrat:300,400\" rel=\"stylesheet\">\n" +
"  <link href=\"https://fonts.googleapis.com/css?family=Work+Sans\" rel=\"stylesheet\">\n" +
"  <link href=\"https://fonts.googleapis.com/icon?family=Material+Icons\" rel=\"stylesheet\">\n" +
"\n" +
"  <script src=\"file:///android_asset/mobileFlashCard/js/jquery-1.11.2.min.js\"></script>\n" +
"  <script src=\"file:///android_asset/mobileFlashCard/js/bootstrap.min.js\"></script>\n" +
"  <script src=\"file:///android_asset/mobileFlashCard/js/mobileFlashCard.js\"></script>\n" +
"  \n" +
"<style>\n" +
".dflexFlash{\n" +
"display: flex;\n" +
"align-items: center;\n" +
"height: 100vh;\n" +
"}" +
"</style>\n" +
"</head>\n" +
"<body>\n" +
"  <div class=\"container-fluid\">\n" +
"    <div class=\"row dflexFlash\">\n" +
"      <div class=\"col-xs-12\">\n" +
"        <div id=\"flash-card-carousel\" class=\"carousel slide flash-card-slider\" data-interval=\"false\">\n" +
"          <ol class=\"carousel-indicators\">\n" +
"            <li data-target=\"#flash-card-carousel\" data-slide-to=\"0\" class=\"active\"></li>\n" +
"          </ol>\n" +
"          <div class=\"carousel-inner row quiz-section\" id=\"content-data-flashCards\" role=\"listbox\"></div>\n" +
"\n" +
"          <div class=\"carousel-control-wrapper col-md-12\">\n" +
"            <a class=\"left carousel-control\" id=\"carousel-btn-left\" href=\"#flash-card-carousel\" role=\"button\" data-slide=\"prev\">\n" +
"              <i class=\"material-icons\">chevron_left</i>\n" +
"            </a>\n" +
"            <p class=\"card-number\" id=\"card-number\"></p>\n" +
"            <a class=\"right carousel-control\" id=\"carousel-btn-right\" href=\"#flash-card-carousel\" role=\"button\" data-slide=\"next\">\n" +
"              <i class=\"material-icons\">chevron_right</i>\n" +
"            </a>  \n" +
"          </div>\n" +
"        </div>\n" +
"      </div>\n" +
"    </div>\n" +
"  </div>\n" +
"  \n" +
"<script>\n" +
"  displayFlashCards(data);\n" +
"</script>\n" +
"</body>\n" +
"</html>";

        /// <summary>
        /// Score analytics page. The #analyticsid box starts with a spinner icon, and the closing
        /// script calls showQuizScoreAnalytics(data), which this string does not define, so one of
        /// the asset scripts loaded in the head has to provide it. The declaration var data; has no
        /// initializer, and in JavaScript redeclaring a global with var leaves any existing value
        /// in place. A data value assigned by an earlier script therefore still reaches the call;
        /// otherwise the call receives undefined. Bootstrap and jQuery come from the qaHtmlFiles
        /// asset folder, the score files from scoreHtmlFiles, and the fonts from Google Fonts.
        /// </summary>
        String scoreHtmlString = "<!DOCTYPE html>\n<html>\n<head>\n    " +
"<meta charset=\"UTF-8\">\n" +
"<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, user-scalable=no\">" +
"    <title>Practice</title>\n" +
"    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/qaHtmlFiles/bootstrap.min.css\"/>\n" +
"    <link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/scoreHtmlFiles/mobileScore.css\"/>\n" +
"    <script type=\"text/javascript\" src=\"file:///android_asset/qaHtmlFiles/jquery-1.11.2.min.js\"/></script>\n" +
"    <script type=\"text/javascript\" src=\"file:///android_asset/qaHtmlFiles/bootstrap.min.js\"/></script>\n" +
"    <script type=\"text/javascript\" src=\"file:///android_asset/scoreHtmlFiles/mobileScore.js\"/></script>\n" +
"    <script type=\"text/javascript\" src=\"file:///android_asset/scoreHtmlFiles/loader.js\"></script>\n" +
"    <script type=\"text/javascript\" src=\"file:///android_asset/scoreHtmlFiles/moment.min.js\"/></script>\n" +
"    <link href=\"https://fonts.googleapis.com/css?family=Montserrat:300,400\" rel=\"stylesheet\">\n" +
"  <link href=\"https://fonts.googleapis.com/css?family=Work+Sans\" rel=\"stylesheet\">\n</head>\n<body>\n" +
"<div class=\"container-fluid\">" +
"<div class=\"row\" id=\"quizanalytics\">" +
"<div class=\"practice-modal col-xs-12\" role=\"document\">" +
"<div id='analyticsid'><i class='fa fa-spinner fa-spin'></i></div>" +
"</div>" +
"</div>" +
"</div>" +
"<script>var data;showQuizScoreAnalytics(data);</script></body>\n" +
"</html>";


        /// <summary>
        /// Annotator demonstration: a reading passage in #htmlreadingcontent with two annotations
        /// preloaded from the json array. Each range is an XPath inside that div plus character
        /// offsets. For example /p[2] with offsets 16 to 27 spans 11 characters, which in the
        /// second paragraph are exactly the quoted word Caterpillar; /p[5] with 52 to 67 spans the
        /// 15 characters of came back again. StoreLogger forwards each create, update and delete
        /// event as JSON to ReadJSInterface.annotationData. Because it is added only after
        /// loadAnnotations, the two preloaded annotations are not sent through it.
        /// </summary>
        String demoHTML = "<!DOCTYPE html>\n" +
"<html lang=\"en\"><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">\n    \n    <title>Annotator demo</title>\n    <link href=\"https://assets.annotateit.org/annotator/v1.2.10/annotator.min.css\" rel=\"stylesheet\" type=\"text/css\">\n    <link rel=\"stylesheet\" href=\"https://annotator-touch.example/annotator.touch.js/css/annotator.touch.css\" />\n</head>\n\n<body>\n<header>\n  <h1>Annotator demonstration</h1>\n  <div class=\"in-page-controls\"></div>\n</header>\n\n<div id=\"htmlreadingcontent\">\n    <p>Which brought them back again to the beginning of the conversation.  Alice felt a little irritated at the Caterpillar's making such VERY  short remarks, and she drew herself up and said, very gravely, 'I think,  you ought to tell me who YOU are, first.'</p>\n\n    <p>'Why?' said the Caterpillar.</p>\n\n    <p>Here was another puzzling question; and as Alice could not think of any  good reason, and as the Caterpillar seemed to be in a VERY unpleasant  state of mind, she turned away.</p>\n\n    <p>'Come back!' the Caterpillar called after her. 'I've something important  to say!'</p>\n\n    <p>This sounded promising, certainly: Alice turned and came back again.</p>\n\n    <p>'Keep your temper,' said the Caterpillar.</p>\n\n    <p>'Is that all?' said Alice, swallowing down her anger as well as she  could.</p>\n\n    <p>'No,' said the Caterpillar.</p>\n\n    <p>Alice thought she might as well wait, as she had nothing else to do, and  perhaps after all it might tell her something worth hearing. For some  minutes it puffed away without speaking, but at last it unfolded its  arms, took the hookah out of its mouth again, and said, 'So you think  you're changed, do you?'</p>\n</div>\n\n<!-- The main Annotator script -->\n<script type=\"text/javascript\" src=\"https://code.jquery.com/jquery-1.11.3.min.js\"></script> \n<script type=\"text/javascript\" src=\"https://assets.annotateit.org/annotator/v1.2.10/annotator-full.min.js\"></script>\n<script type=\"text/javascript\" src=\"file:///android_asset/annotator/annotator.touch.min.js\"/></script>\n<script type=\"text/javascript\">\n    var annotation;\n    var json = [{\"permissions\":{\"read\":[],\"update\":[],\"delete\":[],\"admin\":[]},\"ranges\":[{\"start\":\"/p[2]\",\"startOffset\":16,\"end\":\"/p[2]\",\"endOffset\":27}],\"quote\":\"Caterpillar\",\"text\":\"This is truely caterpillar\",\"uri\":\"file:///C:/Users/Demo%20User/Desktop/demo/demo.html\",\"highlights\":[{\"jQuery111309486299063274091\":36}],\"user\":\"demouser\",\"id\":\"25\"},{\"permissions\":{\"read\":[],\"update\":[],\"delete\":[],\"admin\":[]},\"ranges\":[{\"start\":\"/p[5]\",\"startOffset\":52,\"end\":\"/p[5]\",\"endOffset\":67}],\"quote\":\"came back again\",\"text\":\"Did I come back?\",\"uri\":\"file:///C:/Users/Demo%20User/Desktop/demo/demo.html\",\"highlights\":[{\"jQuery111305347954549188119\":38}],\"user\":\"demouser\",\"id\":\"23\"}];\n      \n    annotation = $('#htmlreadingcontent').annotator();\n    annotation.annotator('addPlugin', 'Touch', {\n      force: location.search.indexOf('force') > -1,\n      useHighlighter: location.search.indexOf('highlighter') > -1\n    });\n     Annotator.Plugin.StoreLogger = function (element) {\n        return {\n            pluginInit: function () {   \n                this.annotator\n\n                .subscribe(\"annotationCreated\", function (annotation) {\n                    console.log(\"after created=\"+JSON.stringify(annotation));\n" +
"                    ReadJSInterface.annotationData(JSON.stringify(annotation));\n                                  \n                })\n                .subscribe(\"annotationUpdated\", function (annotation) {\n                    console.log(\"after updated=\"+JSON.stringify(annotation));\n" +
"                    ReadJSInterface.annotationData(JSON.stringify(annotation));\n                                  \n                })\n                .subscribe(\"annotationDeleted\", function (annotation) {\n                    console.log(\"after deleted=\"+JSON.stringify(annotation));\n" +
"                    ReadJSInterface.annotationData(JSON.stringify(annotation));\n                                  \n                })\n               \n            }\n        } \n    };    \n  \n\n    annotation.annotator('loadAnnotations', json);\n    annotation.annotator('addPlugin', 'StoreLogger');\n    \n    if (!Annotator.Plugin.Touch.isTouchDevice()) {\n      if (location.search.indexOf('force') > -1) {\n        jQuery(\"body\").prepend('<p><a href=\"./demo Touch Annotate.html\">Disable Plugin in Desktop Browser</a></p>');\n      } else {\n        jQuery(\"body\").prepend('<p><a href=\"./demo Touch Annotate.html?force\">Enable Plugin in Desktop Browser</a></p>');\n      }\n    }    \n</script>\n</body></html>";






        /// <summary>
        /// Returns the practice quiz page; practiceHtmlString has no setter, so repeated calls on
        /// one instance yield the same string. In the returned page, changing sectionSelection
        /// copies the chosen option's text into width_tmp_option and then sets the visible select's
        /// width to the measured width of width_tmp_select. The select therefore fits the selected
        /// section name rather than its longest option.
        /// </summary>
        public string getPracticeHtmlString()
        {
            // Hands out the field itself, with no copy or substitution; C# strings are immutable,
            // so a caller cannot alter the stored page through this reference.
            return practiceHtmlString;
        }

        /// <summary>
        /// Video player page around an embedded YouTube iframe with the player's own controls off
        /// and the JS API on. onYouTubeIframeAPIReady binds YT.Player to #ws-frame, and
        /// onPlayerReady calls initialize, which refreshes the time labels every second and the
        /// progress bar on an interval given no delay. Two transparent overlays are absolutely
        /// positioned over the top third and the bottom 30.33% of the frame, so touches there land
        /// on the overlay rather than on the player. The wrapper is 100vw by 56.85vw, capped at 600
        /// by 338 pixels, so a 360px-wide screen gets a frame about 205px tall.
        /// </summary>
        String videoHtml = "<!doctype html>\n" +
"<html lang=\"en\">\n" +
"<head>\n" +
"    <meta charset=\"UTF-8\">\n" +
"    <meta name=\"viewport\"\n" +
"          content=\"width=device-width, user-scalable=no, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0\">\n" +
"    <meta http-equiv=\"X-UA-Compatible\" content=\"ie=edge\">\n" +
"    <link rel=\"stylesheet\" href=\"https://fonts.googleapis.com/icon?family=Material+Icons\">\n" +
"    <title>Ws-Video</title>\n" +
"<style>\n" +
"html,body{\n" +
"            margin: 0;\n" +
"            padding: 0;\n" +
"            overflow-x: hidden;\n" +
"        }\n" +
"\n" +
"   #play,#pause{\n" +
"       display: none;\n" +
"   }\n" +
"        #existing-iframe-example .ytp-show-watch-later-title{\n" +
"            display: none !important;\n" +
"        }\n" +
"        #existing-iframe-example .ytp-watch-later-button{\n" +
"            display: none !important;\n" +
"        }\n" +
"        .ytp-large-play-button{\n" +
"            display: none;\n" +
"        }\n" +
"        .video-wrapper{\n" +
"            position: relative;\n" +
"        }\n" +
"        .overlay{\n" +
"            position: absolute;\n" +
"            width: 650px;\n" +
"            height:33.33%;\n" +
"            top:0;\n" +
"            background: transparent;\n" +
"\n" +
"        }\n" +
"        .userDetail{\n" +
"            height: 100%;\n" +
"        }\n" +
"        #mobile-number{\n" +
"            width: 100px;\n" +
"            padding: 3px 20px;\n" +
"            background:rgba(68, 68, 68, 0.8);\n" +
"            color:#fff;\n" +
"            animation: move-in-steps 20s steps(1, start) infinite;\n" +
"            position: absolute;\n" +
"            font-size: 18px;\n" +
"            display: none;\n" +
"        }\n" +
"\n" +
"        @keyframes move-in-steps {\n" +
"            0%   { left: 0px; top: 30px;}\n" +
"            25%  { left: 100%; top: 30px;}\n" +
"            50%  { left: 100%; top: 175px;}\n" +
"            75%  { left: 0px; top: 175px;}\n" +
"            100% { left: 0px; top: 30px;}\n" +
"        }\n" +
"        .video-wrapper{\n" +
"            position: relative;\n" +
"        }\n" +
"        .custom-controller{\n" +
"            height:40px;\n" +
"            background:#000;\n" +
"            display: flex;\n" +
"            align-items: center;\n" +
"            justify-content: space-between;\n" +
"        }\n" +
"        .control-wrapper{\n" +
"            position: absolute;\n" +
"            bottom: 0;\n" +
"            left: 0px;\n" +
"            display: none;\n" +
"            width: 100%;\n" +
"            z-index: 99;\n" +
"        }\n" +
"        .fake-control{\n" +
"            position: absolute;\n" +
"            bottom: 0;\n" +
"            left: 0px;\n" +
"            width: 100%;\n" +
"            height: 100%;\n" +
"            display: none;\n" +
"        }\n" +
"        .custom-controller button{\n" +
"            margin-left: 3px;\n" +
"            background: none;\n" +
"            outline:0;\n" +
"            border:none;\n" +
"        }\n" +
"        button i{\n" +
"            color: #ffffff;\n" +
"            font-size: 16px;\n" +
"        }\n" +
"        input[type=range]{\n" +
"            width: 640px;\n" +
"            background: none;\n" +
"        }\n" +
"        input[type=range] {\n" +
"            -webkit-appearance: none;\n" +
"            margin: 1px 0;\n" +
"            width: 100%;\n" +
"        }\n" +
"        input[type=range]:focus {\n" +
"            outline: none;\n" +
"        }\n" +
"        input[type=range]::-webkit-slider-runnable-track {\n" +
"            width: 100%;\n" +
"            height: 4px;\n" +
"            cursor: pointer;\n" +
"            animate: 0.2s;\n" +
"            box-shadow: 0px 0px 0px #000000, 0px 0px 0px #0d0d0d;\n" +
"            background: #F79420;\n" +
"\n" +
"            border: 0px solid #000101;\n" +
"        }\n" +
"        input[type=range]::-webkit-slider-thumb {\n" +
"            box-shadow: 0px 0px 0px #000000, 0px 0px 0px #0d0d0d;\n" +
"            border: 0px solid #000000;\n" +
"            height: 10px;\n" +
"            width: 10px;\n" +
"            border-radius: 50%;\n" +
"            background: #fff;\n" +
"            cursor: pointer;\n" +
"            -webkit-appearance: none;\n" +
"            margin-top: -2.6px;\n" +
"        }\n" +
"        input[type=range]:focus::-webkit-slider-runnable-track {\n" +
"            background: #F79420;\n" +
"        }\n" +
"        input[type=range]::-moz-range-track {\n" +
"            width: 100%;\n" +
"            height: 12.8px;\n" +
"            cursor: pointer;\n" +
"            animate: 0.2s;\n" +
"            box-shadow: 0px 0px 0px #000000, 0px 0px 0px #0d0d0d;\n" +
"            background: #F79420;\n" +
"            border-radius: 25px;\n" +
"            border: 0px solid #000101;\n" +
"        }\n" +
"        input[type=range]::-moz-range-thumb {\n" +
"            box-shadow: 0px 0px 0px #000000, 0px 0px 0px #0d0d0d;\n" +
"            border: 0px solid #000000;\n" +
"            height: 20px;\n" +
"            width: 39px;\n" +
"            border-radius: 7px;\n" +
"            background: #65001c;\n" +
"            cursor: pointer;\n" +
"        }\n" +
"button img{\n" +
"            height:24px;\n" +
"        }" +
"        input[type=range]::-ms-track {\n" +
"            width: 100%;\n" +
"            height: 12.8px;\n" +
"            cursor: pointer;\n" +
"            animate: 0.2s;\n" +
"            background: transparent;\n" +
"            border-color: transparent;\n" +
"            border-width: 39px 0;\n" +
"            color: transparent;\n" +
"        }\n" +
"        input[type=range]::-ms-fill-lower {\n" +
"            background: #F79420;\n" +
"            border: 0px solid #000101;\n" +
"            border-radius: 50px;\n" +
"            box-shadow: 0px 0px 0px #000000, 0px 0px 0px #0d0d0d;\n" +
"        }\n" +
"        input[type=range]::-ms-fill-upper {\n" +
"            background: #F79420;\n" +
"            border: 0px solid #000101;\n" +
"            border-radius: 50px;\n" +
"            box-shadow: 0px 0px 0px #000000, 0px 0px 0px #0d0d0d;\n" +
"        }\n" +
"        input[type=range]::-ms-thumb {\n" +
"            box-shadow: 0px 0px 0px #000000, 0px 0px 0px #0d0d0d;\n" +
"            border: 0px solid #000000;\n" +
"            height: 20px;\n" +
"            width: 39px;\n" +
"            border-radius: 7px;\n" +
"            background: #65001c;\n" +
"            cursor: pointer;\n" +
"        }\n" +
"        input[type=range]:focus::-ms-fill-lower {\n" +
"            background: #F79420;\n" +
"        }\n" +
"        input[type=range]:focus::-ms-fill-upper {\n" +
"            background: #F79420;\n" +
"        }\n" +
"        .progress-wrapper{\n" +
"            position: relative;\n" +
"            top:4px;\n" +
"        }\n" +
"        .flex{\n" +
"            display: flex;\n" +
"        }\n" +
"        select{\n" +
"            margin-right: 1rem;\n" +
"        }\n" +
"        #forward{\n" +
"            margin-left:1rem;\n" +
"        }\n" +
"        p{\n" +
"            color:#ffffff;\n" +
"        }\n" +
"\n" +
"        .video-wrapper{\n" +
"            max-width:600px;\n" +
"            max-height:338px;\n" +
"            width:100vw;\n" +
"            height:56.85vw;\n" +
"            margin:0 auto;\n" +
"            /*padding-bottom: 3rem;*/\n" +
"        }\n" +
"        iframe {\n" +
"            width:100%;\n" +
"            height:100%;\n" +
"        }\n" +
"        #speed{\n" +
"            background: #000;\n" +
"            color:#fff;\n" +
"        }\n" +
".overlaybtm{\n" +
"           position: absolute;\n" +
"           width: 650px;\n" +
"           height: 30.33%;\n" +
"           bottom: 0;\n" +
"           background: transparent;\n" +
"       }\n" +
"    </style>\n" +
"</head>\n" +
"\n" +
"\n" +
"<body>\n" +
"<div class=\"video-wrapper\">\n" +
"    <div class=\"overlay\" id=\"overlay-vid\">\n" +
"\n" +
"    </div>\n" +
"<div class=\"overlaybtm\" id=\"overlay-btm\">\n" +
"\n" +
"   </div>" +
"    <iframe id=\"ws-frame\"\n" +
"            width=\"640\" height=\"360\"\n" +
"            src=\"https://www.youtube.com/embed/PXrDPDBejmE?enablejsapi=1&rel=0&controls=0\"\n" +
"            frameborder=\"0\"\n" +
"           >\n" +
"    </iframe>\n" +
"    <div class=\"control-wrapper\">\n" +
"        <div class=\"progress-wrapper\">\n" +
"            <input type=\"range\" id=\"progress-bar\" value=\"0\">\n" +
"        </div>\n" +
"        <div class=\"custom-controller\">\n" +
"            <div class=\"flex\">\n" +
"<button id=\"play\" onclick=\"playVideos();\">\n" +
"                   <img src=\"file:///android_asset/videoHtmlFiles/images/playbtn.png\">\n" +
"                <button id=\"pause\" onclick=\"pauseVideos();\">\n" +
"                    <img src=\"file:///android_asset/videoHtmlFiles/images/pause.png\"> </button>\n" +
"                <button id=\"mute-toggle\"><img src=\"file:///android_asset/videoHtmlFiles/images/sound.png\"> </button>\n" +
"                <p><span id=\"current-time\"></span>/<span id=\"duration\"></span></p>\n" +
"                <button id=\"forward\"><img src=\"file:///android_asset/videoHtmlFiles/images/forward.png\"> </button>\n" +
"                <button id=\"backward\"><img src=\"file:///android_asset/videoHtmlFiles/images/prev.png\"></button>\n" +
"            </div>\n" +
"            <div class=\"flex\">\n" +
"            <select id=\"speed\">\n" +
"                <option>0.25</option>\n" +
"                <option>0.5</option>\n" +
"                <option selected=\"selected\">1</option>\n" +
"                <option>1.5</option>\n" +
"                <option>2</option>\n" +
"            </select>\n" +
"            </div>\n" +
"        </div>\n" +
"    </div>\n" +
"<div class=\"fake-control\"></div>\n" +
"</div>\n" +
"\n" +
"\n" +
"<script src=\"file:///android_asset/videoHtmlFiles/assets/js/www-widgetapi.js\"></script>\n" +
"<script src=\"file:///android_asset/videoHtmlFiles/assets/js/iframe_api.js\"></script>\n" +
"<script src=\"file:///android_asset/videoHtmlFiles/assets/js/jquery-3.3.1.min.js\"></script>\n" +
"\n" +
"\n" +
"<script type=\"text/javascript\">\n" +
"    var events = [];\n" +
"    function userDetail() {\n" +
"        var htmlStr = \"\";\n" +
"        htmlStr  +=\"<div class='userDetail'>\"+\n" +
"            \"<h2 id='mobile-number'>5550100000</h2>\"+\n" +
"            \"</div>\";\n" +
"        document.getElementById(\"overlay-vid\").innerHTML = htmlStr;\n" +
"    }\n" +
"\n" +
"\n" +
"\n" +
"\n" +
"$('#speed').on('mouseup touchend', function (e) {\n" +
"       console.log('test');\n" +
"       $('.control-wrapper').show().delay(4000).fadeOut();\n" +
"\n" +
"   });\n" +
"    $('#forward').on('mouseup touchend', function (e) {\n" +
"        var currentTime=Math.round(player.getCurrentTime());\n" +
"        var forwardTime=currentTime + 10;\n" +
"        player.seekTo(forwardTime,true);\n" +
"\n" +
"    });\n" +
"    $('#backward').on('mouseup touchend', function (e) {\n" +
"        var currentTime=Math.round(player.getCurrentTime());\n" +
"        var backwardTime=currentTime - 10;\n" +
"        player.seekTo(backwardTime,true);\n" +
"\n" +
"    });\n" +
"    function onPlayoverlay() {\n" +
"        document.getElementById(\"overlay-vid\").style.height = \"20%\";\n" +
"        document.getElementById(\"overlay-vid\").style.display = \"block\";\n" +
"    }\n" +
"\n" +
"    var player;\n" +
"\n" +
"    function initialize() {\n" +
"        updateTimer();\n" +
"        updateProgressBar();\n" +
"        var time_interval=0;\n" +
"        time_interval = setInterval(function () {\n" +
"            updateTimer();\n" +
"\n" +
"        },1000);\n" +
"        time_interval = setInterval(function () {\n" +
"            updateProgressBar();\n" +
"        });\n" +
"\n" +
"    }\n" +
"    function onYouTubeIframeAPIReady() {\n" +
"        player = new YT.Player('ws-frame', {\n" +
"            events: {\n" +
"                'onReady': onPlayerReady,\n" +
"                'onStateChange': onPlayerStateChange,\n" +
"\n" +
"            }\n" +
"        });\n" +
"    }\n" +
"    function onPlayerReady(event) {\n" +
"        // document.getElementById('ws-frame').style.borderColor = '#FF6D00';\n" +
"        initialize();\n" +
"        $('#pause').show();\n" +
"\n" +
"    }\n" +
"    function changeBorderColor(playerStatus) {\n" +
"        var color;\n" +
"        if (playerStatus == -1) {\n" +
"            // unstarted = gray\n" +
"        } else if (playerStatus == 0) {\n" +
"            // ended = yellow\n" +
"        } else if (playerStatus == 1) {\n" +
"            // playing = green\n" +
"            $('.control-wrapper').show().delay(3000).fadeOut();\n" +
"\n" +
"            $('.fake-control').show();\n" +
"        } else if (playerStatus == 2) {\n" +
"            // paused = red\n" +
"\n" +
"            $('.control-wrapper').show().fadeIn();\n" +
"        } else if (playerStatus == 3) {\n" +
"            // buffering = purple\n" +
"            $('.control-wrapper').show();\n" +
"        } else if (playerStatus == 5) {\n" +
"            // video cued = orange\n" +
"        }\n" +
"\n" +
"    }\n" +
"    var tapped=false\n" +
"    $(\".fake-control\").on(\"touchstart\",function(e){\n" +
"        if(!tapped){ //if tap is not set, set up single tap\n" +
"            tapped=setTimeout(function(){\n" +
"                tapped=null;\n" +
"                $('.control-wrapper').show().delay(3000).fadeOut();\n" +
"                //insert things you want to do when single tapped\n" +
"            });   //wait 300ms then run single click code\n" +
"        } else {    //tapped within 300ms of last tap. double tap\n" +
"            clearTimeout(tapped); //stop single tap callback\n" +
"            tapped=null;\n" +
"            $('.control-wrapper').hide();\n" +
"            //insert things you want to do when double tapped\n" +
"        }\n" +
"        e.preventDefault()\n" +
"    });\n" +
"    function onPlayerStateChange(event) {\n" +
"\n" +
"        changeBorderColor(event.data);\n" +
"        onPlayoverlay();\n" +
"        userDetail();\n" +
"\n" +
"        player.setPlaybackQuality('small');\n" +
"        console.log(player.getPlaybackQuality());\n" +
"        $('.ytp-icon-watermark').hide();\n" +
"\n" +
"\n" +
"    }\n" +
"\n" +
"    function updateTimer(){\n" +
"        $('#current-time').text(formatTime(player.getCurrentTime()));\n" +
"        $('#duration').text(formatTime( player.getDuration() ));\n" +
"    }\n" +
"    $('#progress-bar').on('mouseup touchend', function (e) {\n" +
"        var newTime = player.getDuration() * (e.target.value / 100);\n" +
"        // Skip video to new time.\n" +
"        player.seekTo(newTime);\n" +
"\n" +
"    });\n" +
"    function updateProgressBar() {\n" +
"        $('#progress-bar').val((player.getCurrentTime() / player.getDuration()) * 100);\n" +
"    }\n" +
"    function formatTime(time){\n" +
"        time = Math.round(time);\n" +
"\n" +
"        var minutes = Math.floor(time / 60),\n" +
"            seconds = time - minutes * 60;\n" +
"\n" +
"        seconds = seconds < 10 ? '0' + seconds : seconds;\n" +
"\n" +
"        return minutes + \":\" + seconds;\n" +
"    }\n" +
"\n" +
"\n" +
"    function playVideos() {\n" +
"        player.playVideo();\n" +
"        $('#play').hide();\n" +
"        $('#pause').show();\n" +
"        $('.control-wrapper').hide();\n" +
"    }\n" +
"    function pauseVideos() {\n" +
"        player.pauseVideo();\n" +
"        $('#play').show();\n" +
"        $('#pause').hide();\n" +
"        $('.control-wrapper').show().fadeIn();\n" +
"    }\n" +
"\n" +
"\n" +
"    $('#speed').on('change', function () {\n" +
"        player.setPlaybackRate($(this).val());\n" +
"    });\n" +
"\n" +
"    $('#mute-toggle').on('click', function() {\n" +
"        console.log('mute');\n" +
"        var mute_toggle = $(this);\n" +
"\n" +
"         if(player.isMuted()){\n" +
"            player.unMute();\n" +
"            mute_toggle.find('img').attr('src','file:///android_asset/videoHtmlFiles/images/sound.png');\n" +
"        }\n" +
"        else{\n" +
"            player.mute();\n" +
"            mute_toggle.find('img').attr('src','file:///android_asset/videoHtmlFiles/images/soundoff.png');\n" +
"        }\n" +
"    });\n" +
"</script>\n" +
"\n" +
"</body>\n" +
"</html>";
        /// <summary>
        /// Question-and-answer list page. For each entry i of data.results, displayQA builds an
        /// accordion button headed by i+1, a dot and the entry's ps HTML, followed by a panel
        /// holding its answer HTML, so entry 0 shows as 1. plus its question. The whole list is
        /// written with one innerHTML assignment, and click listeners are attached afterwards,
        /// because they can only bind to buttons that already exist. The call displayQA(data1)
        /// needs a global data1 with a results array, or it throws. The first loop's i is
        /// function-local because the later var i in the same function is hoisted.
        /// </summary>
        public String qaHtml = "<!DOCTYPE html>\n"

+ "<html>\n"

+ "<head>\n"

+ "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\n"

+ "<link rel=\"stylesheet\" type=\"text/css\" href=\"file:///android_asset/katex/katex.min.css\"/>\n"

+ "<script type=\"text/javascript\" src=\"file:///android_asset/katex/katex.min.js\"/></script>\n"

+ "<script type=\"text/javascript\" src=\"file:///android_asset/katex/contrib/auto-render.min.js\"/></script>\n"

+ "<style type=\"text/css\">\n"

+ "   .accordion {\n"

+ "   background-color: white;\n"

+ "   color: grey;\n"

+ "   cursor: pointer;\n"

+ "   padding: 16px;\n"

+ "   width: 100%;\n"

+ "   border-radius: 4px;\n"

+ "   margin-top: 3px;\n"

+ "   border: none;\n"

+ "   text-align: left;\n"

+ "   outline: none;\n"

+ "   font-size: 15px;\n"

+ "   transition: 0.4s;\n"

+ "   box-shadow: 2px 0px 4px rgba(0, 0, 0, 0.24), 0px 0px 4px rgba(0, 0, 0, 0);\n"

+ "}\n"

+ "\n"

+ ".accordion:after {\n"

+ "   content: '';\n"

+ "   color: grey;\n"

+ "   float: right;\n"

+ "   margin-left: 5px;\n"

+ "}\n"

+ "\n"

+ ".active:after {\n"

+ "   content: '';\n"

+ "}\n"

+ "\n"

+ ".panel {\n"

+ "   padding: 0 18px;\n"

+ "   display: block;\n"

+ "   background-color: white;\n"

+ "   overflow: hidden;\n"

+ "   border-radius: 4px;\n"

+ "   margin-bottom: 16px;\n"

+ "   box-shadow: 2px 2px 4px rgba(0, 0, 0, 0.24), 0px 0px 4px rgba(0, 0, 0, 0);\n"

+ "}\n"

+ "\n"

+ "</style>\n"

+ "</head>\n"

+ "<body>\n"

+ "<div class=\"container\" id=\"qaContainer\">\n"

+ "\n"

+ "\n"

+ "</div>\n"

+ "</div>\n"

+ "<script>\n"

+ "\n"

+ "\n"

+ "function displayQA(data){\n"

+ " var qas = data.results;\n"

+ " var htmlStr=\"\";\n"

+ " for(i=0;i<qas.length;i++){\n"

+ "     htmlStr+=\"<button class=\\\"accordion\\\"><p class=\\\"question\\\">\"+(i+1)+\".\"+qas[i].ps+\"</p><hr></button>\\n\" +\n"

+ "     \"<div class=\\\"panel\\\">\\n\" +qas[i].answer+\n"

+ "     \"</div>\";\n"

+ " }\n"

+ "\n"

+ "document.getElementById(\"qaContainer\").innerHTML=htmlStr;\n"

+ " var acc = document.getElementsByClassName(\"accordion\");\n"

+ " var i;\n"

+ "\n"

+ "   for (i = 0; i < acc.length; i++) {\n"

+ "       acc[i].addEventListener(\"click\", function() {\n"

+ "           this.classList.toggle(\"active\");\n"

+ "           var panel = this.nextElementSibling;\n"

+ "           if (panel.style.display === \"block\") {\n"

+ "               panel.style.display = \"block\";\n"

+ "           } else {\n"

+ "               panel.style.display = \"block\";\n"

+ "           }\n"

+ "       });\n"

+ "   }\n"

+ "\n"

+ "}\n"

+ "\n"

+ "displayQA(data1);\n"

+ "renderMathInElement(document.body);\n"


+ "</script>\n"

+ "\n"

+ "</body>\n"

+ "</html>";


        /// <summary>
        /// Empty constructor: the field initializers run for each new instance before this body, so
        /// a fresh object starts from the literal pages, whatever setters did to another instance.
        /// </summary>
        public Local_HTML_Data() { }

        /// <summary>
        /// Returns the video page. There formatTime rounds the seconds and splits them into minutes
        /// and a two-digit seconds part, so 125.6 becomes 126 and shows as 2:06. The forward and
        /// backward buttons also round the current time first and then seek ten seconds away: at
        /// 62.7 seconds, forward goes to 73 and backward to 53. Releasing the progress bar maps its
        /// 0 to 100 value onto the duration, so 40 on a 300-second video seeks to 120 seconds.
        /// </summary>
        public string getVideoHtml()
        {
            // In the returned page, each player state change runs changeBorderColor, which shows
            // the controls and then fades them after 3 seconds for state 1, keeps them shown for
            // states 2 and 3, and does nothing for the others. A first touchstart on .fake-control
            // queues a timeout that shows the controls; a second touchstart that arrives before
            // that timeout has run cancels it and hides the controls instead.
            return videoHtml;
        }

        /// <summary>
        /// Returns the annotation demo. In that page the Touch plugin's force and useHighlighter
        /// options are true only when the page's query string contains force or highlighter. On a
        /// device that Annotator.Plugin.Touch does not report as touch-capable, a link is prepended
        /// to the body that enables or disables the plugin, depending on whether force is present.
        /// </summary>
        public string getDemoHTML()
        {
            // demoHTML has no setter and is private, so this returns the literal page the instance
            // was built with.
            return demoHTML;
        }

        /// <summary>
        /// Returns the current quiz page, which is the literal from qaHtmlString unless
        /// setQaHtmlString has replaced it on this instance. In that page the click handler on
        /// #answer-block for .show-explanation-btn is delegated, so it also serves buttons added to
        /// that block after it is bound. Each click slides the following
        /// .correct-answer-explanation open or shut over 100 ms and swaps the label between Show
        /// Explanation and Hide Explanation; any other label text becomes Show Explanation.
        /// </summary>
        public String getQaHtmlString()
        {
            // Returns the field reference directly, so the caller gets exactly the last string
            // stored, including null if null was set.
            return qaHtmlString;
        }

        /// <summary>
        /// Replaces the quiz page for this instance only; nothing is checked, so an empty or null
        /// value is stored as is and later returned by getQaHtmlString.
        /// </summary>
        public void setQaHtmlString(string qaHtmlString)
        {
            // The parameter hides the field, so without this the assignment would write the
            // parameter to itself and leave the stored page unchanged.
            this.qaHtmlString = qaHtmlString;
        }

        /// <summary>
        /// Returns the score page as last set on this instance; for the analytics to have data, a
        /// global data must be assigned before the page's closing script runs, since the page's own
        /// var data; gives it no value.
        /// </summary>
        public string getScoreHtmlString()
        {
            // Same reference until setScoreHtmlString runs again on this object.
            return scoreHtmlString;
        }

        /// <summary>
        /// Swaps the score page for this instance without validation; later getScoreHtmlString
        /// calls return the replacement, while new instances still start from the literal page.
        /// </summary>
        public void setScoreHtmlString(string scoreHtmlString)
        {
            // this selects the field, because the parameter shares its name.
            this.scoreHtmlString = scoreHtmlString;
        }

        /// <summary>
        /// Returns the flash-card page this instance currently holds, either the literal one or the
        /// last value given to setFlashCardHtml.
        /// </summary>
        public string getFlashCardHtml()
        {
            // Repeated calls return the same reference until the setter stores a new one.
            return flashCardHtml;
        }

        /// <summary>
        /// Stores any string, null included, as this instance's flash-card page, with no checks on
        /// its content.
        /// </summary>
        public void setFlashCardHtml(string flashCardHtml)
        {
            // Assigning through this is what reaches the field; the bare name here refers to the
            // parameter.
            this.flashCardHtml = flashCardHtml;
        }

        /// <summary>
        /// Returns the question-and-answer list page. Because qaHtml is also a public field, code
        /// holding the instance can reassign it directly, and this getter then returns that new
        /// value.
        /// </summary>
        public string getQaHtml()
        {
            // Reads the public field at call time, so a direct reassignment made earlier is
            // reflected here.
            return qaHtml;
        }

        /// <summary>
        /// Result page with one question written inline, for a WebKit host. Its assets are absolute
        /// file paths into an application bundle, and backPressed posts to
        /// webkit.messageHandlers.backPressHandler, which the host must register or the call
        /// throws. A universal style rule turns off the touch callout and text selection on every
        /// element. The last script passes true, the one-question jsonstring array, isPassage,
        /// passage and app to scoreAndShowAnswersMCQ, then typesets math. Here submitTest opens the
        /// modal without running answeredUnanswered.
        /// </summary>
        public string exampleHTML = "<!DOCTYPE html>\n" +
"<html>\n" +
"<head>\n" +
"    <meta charset=\"UTF-8\">\n" +
"<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, user-scalable=no\">" +
"    <title>Practice</title>\n" +
"        <link rel=\"stylesheet\" type=\"text/css\" href='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/katex.min.css?config=TeX-AMS-MML_HTMLorMML'/>\n" +
"    <link rel=\"stylesheet\" type=\"text/css\" href='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/bootstrap.css?config=TeX-AMS-MML_HTMLorMML'/>\n" +
"    <link rel=\"stylesheet\" type=\"text/css\" href='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/icofont.css?config=TeX-AMS-MML_HTMLorMML'/>\n" +
"    <link rel=\"stylesheet\" type=\"text/css\" href='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/webquiz.css?config=TeX-AMS-MML_HTMLorMML'/>\n" +
"    <script src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/jquery-3.2.1.min.js?config=TeX-AMS-MML_HTMLorMML'></script>\n" +
"    <script src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/katex.min.js?config=TeX-AMS-MML_HTMLorMML'></script>\n" +
"    <script src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/auto-render.min.js?config=TeX-AMS-MML_HTMLorMML'></script>\n" +
"    <script src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/bootstrap.js?config=TeX-AMS-MML_HTMLorMML'></script>\n" +
"    <script src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/webmcq.js?config=TeX-AMS-MML_HTMLorMML'></script>\n" +
"    <script src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/gstatic-loader.js?config=TeX-AMS-MML_HTMLorMML'></script>\n" +
"    <link href=\"https://fonts.googleapis.com/css?family=Montserrat:300,400,500,600,700\" rel=\"stylesheet\">\n" +
"  <link href=\"https://fonts.googleapis.com/css?family=Work+Sans\" rel=\"stylesheet\">\n" +
"  <link href=\"https://fonts.googleapis.com/css?family=Cardo:400,700\" rel=\"stylesheet\">\n" +
"" +
"<style>      * { \n" +
"      -webkit-touch-callout: none;\n" +
"      -webkit-user-select: none; \n" +
"       } \n" +
" </style>" +
"</head>\n" +
"<body>\n" +
"\n" +
"<div class=\"sub-header\">\n" +
"    <div class=\"overlay-container\"></div>\n" +
"            <button class=\"close-menu\" onclick=\"javascript:closesideNav() \">\n" +
"                <span></span>\n" +
"            </button>\n" +
"\n" +
"    <div class=\"submit\">\n" +
"        <div class=\"container\">\n" +
"            <div class=\"d-flex justify-content-between align-items-center\">\n" +
"                <div class=\"tim-wrapper\">\n" +
"                    <div class=\"d-flex align-items-center\">\n" +
"                        <svg id=\"time-progress\" width=\"28\" viewBox=\"0 0 220 220\" xmlns=\"http://www.w3.org/2000/svg\">\n" +
"                            <g  transform=\"translate(110,110)\">\n" +
"                                <circle r=\"100\" class=\"e-c-progress\"/>\n" +
"                                <g id=\"e-pointer\">\n" +
"\n" +
"                                </g>\n" +
"                            </g>\n" +
"                            <g  transform=\"translate(110,110)\">\n" +
"                                <circle r=\"100\" class=\"e-c-base\"/>\n" +
"                            </g>\n" +
"\n" +
"                        </svg>\n" +
"                        <button class=\"play\" id=\"pause\"></button>\n" +
"                        <div>\n" +
"                            <div  id=\"sectionSelectionDiv\" style=\"display: none\">\n" +
"                                <select id=\"sectionSelection\" onchange=\"sectionChanged()\">\n" +
"                                    <option value=\"1\">General Aptitude</option>\n" +
"                                    <option value=\"2\">Section2</option>\n" +
"                                    <option value=\"3\">Section3</option>\n" +
"                                </select>\n" +
"                            </div>\n" +
"                            <span class=\"timer display-remain-time\">00.00</span>\n" +
"                        </div>\n" +
"                    </div>\n" +
"                </div>\n" +
"                <div class=\"read-backarrow\"><i class=\"material-icons\">arrow_back</i></div>\n" +
"                <div class=\"submitWrapper\"><button type=\"Submit\" class=\"btn-submit\" onclick=\"javascript:submitTest()\">Submit</button> </div>\n" +
"            </div>\n" +
"        </div>\n" +
"    </div>\n" +
"    <div class=\"options container\">\n" +
"\n" +
"        <p><span class=\"answered\">Questions</span>:<span class=\"totalquestion\" id=\"totalQuestions\"></span></p>\n" +
"        <div class=\"menu-wrapper\">\n" +
"            <button class=\"language\"></button>\n" +
"            <button class=\"menu\" onclick=\"javascript:opensideNav() \"></button>\n" +
"        </div>\n" +
"\n" +
"        <div class=\"que-side-menu\">\n" +
"            <div class=\"container\">\n" +
"                <div class=\"d-flex justify-content-between indicator\">\n" +
"                    <div class=\"answered\">\n" +
"                        <p><span class=\"circle\"></span>Answered</p>\n" +
"                    </div>\n" +
"                    <div class=\"unanswered\">\n" +
"                        <p><span class=\"circle\"></span>Unanswered</p>\n" +
"                    </div>\n" +
"                </div>\n" +
"                <div class=\"d-flex justify-content-between indicator\">\n" +
"                    <div class=\"review\">\n" +
"                        <p><span class=\"circle\"></span>Marked for review</p>\n" +
"                    </div>\n" +
"                </div>\n" +
"            </div>\n" +
"            <div class=\"tab\">\n" +
"                <ul class=\"nav nav-tabs\" role=\"tablist\">\n" +
"                    <li class=\"nav-item\">\n" +
"                        <a class=\"nav-link active\" data-toggle=\"tab\" href=\"#grid\">GRID</a>\n" +
"                    </li>\n" +
"                    <li class=\"nav-item\">\n" +
"                        <a class=\"nav-link\" data-toggle=\"tab\" href=\"#list\">LIST</a>\n" +
"                    </li>\n" +
"                </ul>\n" +
"                <div class=\"tab-content\">\n" +
"\n" +
"                    <div id=\"grid\" class=\"container tab-pane active grid\"><br></div>\n" +
"\n" +
"                    <div id=\"list\" class=\"container list tab-pane fade\"><br></div>\n" +
"\n" +
"                    </div>\n" +
"                </div>\n" +
"            </div>\n" +
"        </div>\n" +
"\n" +
"    </div>\n" +
"\n" +
"\n" +
"<div class=\"result-menu\">\n" +
"    <div class=\"container d-flex justify-content-between align-items-center\">\n" +
"        <i class=\"material-icons\" onclick='javascript:backPressed();'>\n" +
"            arrow_back\n" +
"        </i>\n" +
"        <h2>Result-Excercise</h2>\n" +
"        <i class=\"material-icons hideref\">\n" +
"            refresh\n" +
"        </i>\n" +
"    </div>\n" +
"</div>\n" +
"<div class=\"mt-fixed\">\n" +
"    <form name=\"quiz\" class=\"col-xs-12\" method=\"post\">\n" +
"        <div id=\"question-block\"></div>\n" +
"    </form>\n" +
"\n" +
"    <div id=\"answer-block\" style=\"display: none\"></div>\n" +
"</div>\n" +
"<div class=\"modal fade\" id=\"continue-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
"    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
"        <div class=\"modal-content\">\n" +
"\n" +
"            <!-- Modal Header -->\n" +
"            <div class=\"modal-header\">\n" +
"\n" +
"            </div>\n" +
"\n" +
"            <!-- Modal body -->\n" +
"            <div class=\"modal-body\" id=\"temp-mod\">\n" +
"              <div class=\"content-wrapper\">\n" +
"                  <p class=\"timeup\">Time's Up!</p>\n" +
"                  <h4 id=\"completed-subject\">The time to complete this section has ended.</h4>\n" +
"                  <p class=\"comingup\">COMING UP - <span id=\"comingup-subject\"></span></p>\n" +
"              </div>\n" +
"            </div>\n" +
"\n" +
"            <!-- Modal footer -->\n" +
"            <div class=\"modal-footer\">\n" +
"            <button onclick=\"javascript: nextSection();\" data-dismiss=\"modal\" class=\"btn btn-continue\">Continue</button>\n" +
"            </div>\n" +
"\n" +
"        </div>\n" +
"    </div>\n" +
"</div>\n" +
"<div class=\"modal fade\" id=\"submit-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
"    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
"        <div class=\"modal-content\">\n" +
"\n" +
"            <!-- Modal Header -->\n" +
"            <div class=\"modal-header\">\n" +
"\n" +
"            </div>\n" +
"\n" +
"            <!-- Modal body -->\n" +
"            <div class=\"modal-body\" id=\"submitTest\">\n" +
"                <h1 class=\"submit\">Submit ?</h1>\n" +
"            <p>Are you sure you want to\n" +
"            submit the test? </p>\n" +
"            </div>\n" +
"\n" +
"            <!-- Modal footer -->\n" +
"            <div class=\"modal-footer\">\n" +
"               <button type=\"button\" class=\"btn btn-secondary\" data-dismiss=\"modal\">NO</button>\n" +
"                <button onclick=\"javascript:submitForm();\" data-dismiss=\"modal\" class=\"btn submit\">SUBMIT</button>\n" +
"\n" +
"            </div>\n" +
"\n" +
"        </div>\n" +
"    </div>\n" +
"</div>\n" +
"<div class=\"modal fade\" id=\"force-submit-test\" data-keyboard=\"false\" data-backdrop=\"static\">\n" +
"    <div class=\"modal-dialog modal-dialog-centered modal-sm\">\n" +
"        <div class=\"modal-content\">\n" +
"\n" +
"            <!-- Modal Header -->\n" +
"            <div class=\"modal-header\">\n" +
"\n" +
"            </div>\n" +
"\n" +
"            <!-- Modal body -->\n" +
"            <div class=\"modal-body\" id=\"submitTest\">\n" +
"                <h1 class=\"submit\">Submit ?</h1>\n" +
"                <p>Your test will be submitted now. </p>\n" +
"            </div>\n" +
"\n" +
"            <!-- Modal footer -->\n" +
"            <div class=\"modal-footer\">\n" +
"                <button onclick=\"javascript:submitForm();\" data-dismiss=\"modal\" class=\"btn submit\">SUBMIT</button>\n" +
"\n" +
"            </div>\n" +
"\n" +
"        </div>\n" +
"    </div>\n" +
"</div>\n" +
"<div class='modal fade' id='report-que'>\n" +
"<div class='modal-dialog modal-dialog-centered modal-sm'>\n" +
"<div class='modal-content'>\n" +
"<div class='modal-header'>\n" +
"<h4 class='modal-title'>Report the question <i class='material-icons'>error</i> </h4>\n" +
"<button type='button' class='close' data-dismiss='modal'>&times;</button>\n" +
"</div>\n" +
"<div class='modal-body'>\n" +
"<label class='containers'>Spelling Mistake\n" +
"<input type='checkbox' checked='checked' id=\"spellingMistake\">\n" +
"<span class='checkmark'></span>\n" +
"</label>\n" +
"<label class='containers'>Direction not given\n" +
"<input type='checkbox' id=\"directionNotGiven\">\n" +
"<span class='checkmark'></span>\n" +
"</label>\n" +
"<label class='containers'>Graph / Image not visible\n" +
"<input type='checkbox' id=\"imageNotVisible\">\n" +
"<span class='checkmark'></span>\n" +
"</label>\n" +
"<label class='containers' >Incomplete question\n" +
"<input type='checkbox' id=\"incompleQuestion\">\n" +
"<span class='checkmark'></span>\n" +
"</label>\n" +
"<label class='containers'>Other Issues\n" +
"<input type='checkbox' id=\"otherIssues\">\n" +
"<span class='checkmark'></span>\n" +
"</label>\n" +
"<div class='letusknow'>\n" +
"<textarea placeholder='Let us know' id=\"moreInformation\"></textarea>\n" +
"</div>\n" +
"</div>\n" +
"<div class='modal-footer'>\n" +
"\n" +
"<button type='button' class='btn btn-submit' onclick=\"openIssueSubmit()\">Submit</button>\n" +
"</div>\n" +
"</div>\n" +
"</div>\n" +
"</div>\n" +
"<script>\n" +
"    function continueTest() {\n" +
"     $('#continue-test').modal('show');\n" +
"    }\n" +
"    function submitTest() {\n" +
"        $('#submit-test').modal('show');\n" +
"    }\n" +
"    function forceSubmitTest() {\n" +
"        $('#force-submit-test').modal('show');\n" +
"    }\n" +
"</script>\n" +
"<script>\n" +
"function backPressed() {\n" +
"webkit.messageHandlers.backPressHandler.postMessage('I am back');\n" +
" }\n" +
"</script>\n" +
"<script type=\"text/javascript\" src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/webmcq.js'></script>\n" +
"<script type=\"text/javascript\" src='/var/containers/Bundle/Application/34CD73E1-62E1-4821-BA4D-AF49138BFDF4/eWelneNia.app/timer.js'></script>\n" +
"\n" +
"<script>\n" +
"\n\n\n\n" +
"</script>\n" +
"<script>\n\n\n" +
" var jsonstring=[\n" +
"  {\n" +
"    \"explainLink\" : null,\n" +
"    \"op3\" : \"<p><img alt=\"\" height=\"80\" src=\"/var/mobile/Containers/Data/Application/D6797138-F781-47B2-A74A-DF6E4DD4C105/Documents/ws/practice/109511/52a.png\" width=\"168\" /></p>\",\n" +
"    \"marks\" : null,\n" +
"    \"subject\" : null,\n" +
"    \"op4\" : \"<p><img alt=\"\" height=\"80\" src=\"/var/mobile/Containers/Data/Application/D6797138-F781-47B2-A74A-DF6E4DD4C105/Documents/ws/practice/109511/52a.png\" width=\"168\" /></p>\",\n" +
"    \"ans5\" : null,\n" +
"    \"startTime\" : null,\n" +
"    \"op5\" : null,\n" +
"    \"id\" : 324176,\n" +
"    \"answerDescription\" : null,\n" +
"    \"ps\" : \"<p>Given : Name the formula</p>\\r\\n\\r\\n<p>&nbsp;<img alt=\"\" height=\"80\" src=\"/var/mobile/Containers/Data/Application/D6797138-F781-47B2-A74A-DF6E4DD4C105/Documents/ws/practice/109511/52a.png\" width=\"168\" /></p>\",\n" +
"    \"op2\" : \"<p><img alt=\"\" height=\"80\" src=\"/var/mobile/Containers/Data/Application/D6797138-F781-47B2-A74A-DF6E4DD4C105/Documents/ws/practice/109511/52a.png\" width=\"168\" /></p>\",\n" +
"    \"optionType\" : \"radio\",\n" +
"    \"ans2\" : null,\n" +
"    \"quizId\" : 7677,\n" +
"    \"section\" : null,\n" +
"    \"op1\" : \"<p><img alt=\"\" height=\"80\" src=\"/var/mobile/Containers/Data/Application/D6797138-F781-47B2-A74A-DF6E4DD4C105/Documents/ws/practice/109511/52a.png\" width=\"168\" /></p>\",\n" +
"    \"negativeMarks\" : null,\n" +
"    \"ans4\" : null,\n" +
"    \"answer\" : \"\",\n" +
"    \"ans3\" : null,\n" +
"    \"endTime\" : null,\n" +
"    \"ans1\" : \"Yes\",\n" +
"    \"chapterId\" : null,\n" +
"    \"directions\" : null,\n" +
"    \"resType\" : \"Multiple Choice Questions\"\n" +
"  }\n" +
"];\n\n" +
" var cList='';\n\n" +
" var name='Guest';\n\n" +
" var isPassage=false;\n\n" +
" var passage='';\n\n" +
" var tempExamMst='';\n\n" +
" var tempExamDtl='';\n\n" +
" var tempTestSeries='';\n\n" +
" var useDiffLanguage=false;\n\n" +
" var activityType='';\n" +
"    scoreAndShowAnswersMCQ(true,jsonstring,isPassage,passage,'app');\n" +
"    renderMathInElement(document.body);\n" +
"$('#answer-block').on('click', '.show-explanation-btn', function(e) {\n" +
"    e.preventDefault();\n" +
"    $(this).parents('.show-explanation').next('.correct-answer-explanation').slideToggle(100);\n" +
"    $(this).html($(this).html() == 'Show Explanation' ? 'Hide Explanation' : 'Show Explanation');\n" +
"});\n\n\n\n\n\n" +
"</script>\n\n\n" +
"</body>\n" +
"</html>";
    }
}
